// Stand-in for Jotunn, the game's modding library: its log, the prefab cache and registration
// event, the config sync from a server, and the network compatibility declaration (no version
// handshake is made). The game's server is not rebuilt: a server's config file stands for what
// it sends.
using System;
using System.Collections.Generic;
using System.Linq;
using BepInEx.Configuration;
using BepInEx.Logging;
using Object = UnityEngine.Object;

namespace Jotunn
{
    public class Main
    {
        public const string ModGuid = "stand-in.jotunn";
    }

    public static class Logger
    {
        private static readonly ManualLogSource s_log = new ManualLogSource("Jotunn");

        public static void LogMessage(object data)
        {
            s_log.LogMessage(data);
        }
    }
}

namespace Jotunn.Managers
{
    public class PrefabManager
    {
        // Raised by the host once, when the game's prefabs are up.
        public static Action OnPrefabsRegistered;

        public static class Cache
        {
            /// <summary>The live object of type T with this name, or null when there is none.</summary>
            public static T GetPrefab<T>(string name)
            {
                return Object.LiveObjects.Where(live => live.name == name).OfType<T>().FirstOrDefault();
            }
        }
    }

    public class SynchronizationManager
    {
        private static bool s_synchronized;

        public static event EventHandler<ConfigurationSynchronizationEventArgs> OnConfigurationSynchronized;

        /// <summary>
        /// Takes a server's config file: its values replace the local ones of every entry tagged
        /// admin only, then the sync event is raised, flagged initial on the first sync only.
        /// </summary>
        public static void Synchronize(ConfigFile config, string serverConfigPath)
        {
            Dictionary<(string, string), string> serverValues = ConfigFile.Read(serverConfigPath);
            foreach (ConfigEntryBase entry in config.Entries)
            {
                bool adminOnly = entry.Description != null && entry.Description.Tags.OfType<ConfigurationManagerAttributes>().Any(tag => tag.IsAdminOnly);
                if (adminOnly && serverValues.TryGetValue((entry.Section, entry.Key), out string value))
                {
                    entry.SetSerializedValue(value);
                }
            }
            OnConfigurationSynchronized?.Invoke(null, new ConfigurationSynchronizationEventArgs(!s_synchronized));
            s_synchronized = true;
        }
    }

    public class ConfigurationSynchronizationEventArgs : EventArgs
    {
        public ConfigurationSynchronizationEventArgs(bool initialSynchronization)
        {
            InitialSynchronization = initialSynchronization;
        }

        public bool InitialSynchronization { get; }
    }
}

namespace Jotunn.Utils
{
    public enum CompatibilityLevel
    {
        EveryoneMustHaveMod
    }

    public enum VersionStrictness
    {
        Minor
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class NetworkCompatibility : Attribute
    {
        public NetworkCompatibility(CompatibilityLevel level, VersionStrictness versionStrictness)
        {
        }
    }
}

public class ConfigurationManagerAttributes
{
    public bool IsAdminOnly;
}
