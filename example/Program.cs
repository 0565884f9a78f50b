// The start: plays the game's part for the plug-in. It loads the plug-in as BepInEx's chain loader
// does, makes the prefabs named in a list and raises their registration, lets the world spawners be
// configured as when a world loads, syncs the config from each server file given, then prints the
// pickables' extra drops and the configured spawners. The working directory is the game's folder.
// Usage: dotnet run --project example -- PREFAB_LIST [SERVER_CONFIG ...]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx;
using Jotunn.Managers;
using SpawnThat.Spawners;
using SpawnThat.Spawners.WorldSpawner;
using UnityEngine;

namespace MushroomPlusAdditions.Example
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: example PREFAB_LIST [SERVER_CONFIG ...]");
                return 2;
            }

            Type pluginType = Assembly.Load("MushroomPlusAdditions").GetTypes().First(type => type.GetCustomAttribute<BepInPlugin>() != null);
            BaseUnityPlugin plugin = (BaseUnityPlugin)new GameObject(pluginType.Name).AddComponent(pluginType);

            List<GameObject> prefabs = new List<GameObject>();
            foreach (string name in File.ReadAllLines(args[0]).Select(line => line.Trim()).Where(line => line.Length > 0))
            {
                GameObject prefab = new GameObject(name);
                if (name.StartsWith("Pickable_"))
                {
                    prefab.AddComponent(typeof(Pickable));
                }
                prefabs.Add(prefab);
            }
            PrefabManager.OnPrefabsRegistered?.Invoke();

            SpawnerConfigurationCollection spawners = new SpawnerConfigurationCollection();
            SpawnerConfigurationManager.OnConfigure?.Invoke(spawners);

            foreach (string serverConfig in args.Skip(1))
            {
                SynchronizationManager.Synchronize(plugin.Config, serverConfig);
            }

            Console.WriteLine("Pickables:");
            foreach (Pickable pickable in prefabs.Select(prefab => prefab.GetComponent<Pickable>()).Where(pickable => pickable))
            {
                IEnumerable<string> drops = pickable.m_extraDrops.m_drops.Select(drop => $"{drop.m_item.name} (stack {drop.m_stackMin}-{drop.m_stackMax}, weight {drop.m_weight})");
                Console.WriteLine($"  {pickable.name}: {string.Join("; ", drops)}");
            }
            Console.WriteLine("World spawners:");
            foreach (KeyValuePair<int, WorldSpawnerBuilder> spawner in spawners.WorldSpawners)
            {
                Console.WriteLine($"  {spawner.Key}");
                foreach (KeyValuePair<string, string> setting in spawner.Value.Settings)
                {
                    Console.WriteLine($"    {setting.Key}: {setting.Value}");
                }
            }
            return 0;
        }
    }
}
