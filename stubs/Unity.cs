// Stand-in for Unity's engine (UnityEngine): live objects with names, game objects and their
// components. Only what the plug-in and the start use; nothing is rendered or simulated.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        // Every object made stays alive, as nothing here destroys one; Jotunn's cache looks here.
        internal static readonly List<Object> LiveObjects = new List<Object>();

        public string name;

        public Object()
        {
            LiveObjects.Add(this);
        }

        public static implicit operator bool(Object exists)
        {
            return !(exists is null);
        }
    }

    public class GameObject : Object
    {
        private readonly List<Component> m_components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
        }

        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.name = name;
            component.gameObject = this;
            m_components.Add(component);
            // Unity calls Awake as soon as the component is added, whatever its access.
            MethodInfo awake = componentType.GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            awake?.Invoke(component, null);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public class MonoBehaviour : Component
    {
    }
}
