/*
 * Registers a plugin that adds two extra drops to mushroom pickables and world spawners for
 * mushroom creatures, each controlled by admin-only config switches. Awake binds the config first,
 * stores the logger in a static field, and then subscribes two handlers. AddSpores runs once the
 * prefab manager reports prefabs registered, and appends an inedible-mushroom drop and a spore
 * drop to each pickable's extra-drop table. ConfigureBiomeSpawners runs when the spawner library
 * asks for configuration, and defines one world spawner per biome. The config values are read when
 * each handler runs or subscribes, so the order of calls in Awake matters.
 */
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Logging;
using Jotunn.Managers;
using Jotunn.Utils;

using SpawnThat.Spawners;
using SpawnThat.Spawners.WorldSpawner;

using UnityEngine;

using JotunnLogger = Jotunn.Logger;
using Object = UnityEngine.Object;

namespace MushroomPlusAdditions
{
    /// <summary>
    /// The network attribute makes every connecting peer need this plugin, with versions compared
    /// at minor-version strictness. The hard dependencies must load before this plugin or it is not
    /// loaded at all, and the soft dependency only changes load order.
    /// </summary>
    [BepInPlugin("cynerel.mushroomPlusAdditions", "Mushroom Plus Additions", "1.0.0")]    
    [NetworkCompatibility(CompatibilityLevel.EveryoneMustHaveMod, VersionStrictness.Minor)]
    [BepInDependency(Jotunn.Main.ModGuid, BepInDependency.DependencyFlags.HardDependency)]
    [BepInDependency(MushroomMonsters.MMGUID, BepInDependency.DependencyFlags.HardDependency)]
    [BepInDependency(MushroomPlus.Mushroom_Plus.PluginGUID, BepInDependency.DependencyFlags.SoftDependency)]
    [BepInDependency(SpawnThat.SpawnThatPlugin.PluginGUID, BepInDependency.DependencyFlags.HardDependency)]
    internal class mushroomAdditions : BaseUnityPlugin
    {
        /// <summary>
        /// These constants repeat the literals in the BepInPlugin attribute above, so a change to
        /// the identity must be made in both places to keep them equal.
        /// </summary>
        public const string PluginGUID = "cynerel.mushroomPlusAdditions";
        public const string PluginName = "Mushroom Plus Additions";
        public const string PluginVersion = "1.0.0";


        /// <summary>
        /// Master switch. AddSpores checks it before any drop is added, and Awake needs both it and
        /// SpawnsEnable to be true before it subscribes the spawner handler.
        /// </summary>
        public ConfigEntry<bool> ModEnable;
        /// <summary>
        /// Gates the additions to the pickables listed in the first group inside AddSpores. It is
        /// only consulted when ModEnable is also true.
        /// </summary>
        public ConfigEntry<bool> MPChangesEnable;
        /// <summary>
        /// Gates the additions to the second group of pickables in AddSpores, again only when
        /// ModEnable is true.
        /// </summary>
        public ConfigEntry<bool> VanillaChangesEnable;
        /// <summary>
        /// Read once in Awake, so changing it later does not add or remove the spawner subscription
        /// for the running session.
        /// </summary>
        public ConfigEntry<bool> SpawnsEnable;
        /// <summary>
        /// Static copy of the plugin's logger, set first thing in Awake, so that the static
        /// CreateWorldSpawners can log errors. It stays null if that static method runs before
        /// Awake.
        /// </summary>
        internal static new ManualLogSource Log;

        /// <summary>
        /// Binds the four switches and hooks the sync event. Every entry uses the same key
        /// "Enable", so the section name is what tells them apart in the config file, and each
        /// section must stay distinct or two switches would map to one entry.
        /// </summary>
        public void CreateConfigurationValues()
        {
            try
            {
                // Forces a save whenever a configuration is changed and a synchronization event is sent
                Config.SaveOnConfigSet = true;
                
                // The section is the plugin's display name, so renaming PluginName moves this
                // switch to a new section, and the value saved under the old one is no longer
                // read.
                ModEnable = Config.Bind(
                 PluginName,                                               // The section under which the option is thrown        
                 "Enable",                                                // The key of the configuration option in the configuration file
                 true,                                               // The default value
                 new ConfigDescription("Enables this mod, admin only",
                 null,
                 new ConfigurationManagerAttributes { IsAdminOnly = true }) // This tag here lets the server know that only the server owner can change the value;
             );

                MPChangesEnable = Config.Bind(
                 "Mushroom Plus Pickables",                                               // The section under which the option is thrown        
                 "Enable",                                                // The key of the configuration option in the configuration file
                 true,                                               // The default value
                 new ConfigDescription("Add's a 5% chance for Spore enemies to spawn when picking mushrooms from Mushroom Plus",
                 null,
                 new ConfigurationManagerAttributes { IsAdminOnly = true }) // This tag here lets the server know that only the server owner can change the value;
             );

                SpawnsEnable = Config.Bind(
                 "World Spawners",                                               // The section under which the option is thrown        
                 "Enable",                                                // The key of the configuration option in the configuration file
                 true,                                               // The default value
                 new ConfigDescription("Enables the default world spawners for Mushroom Monsters",
                 null,
                 new ConfigurationManagerAttributes { IsAdminOnly = true }) // This tag here lets the server know that only the server owner can change the value;
             );

                VanillaChangesEnable = Config.Bind(
                 "Valheim Pickables",                                               // The section under which the option is thrown        
                 "Enable",                                                // The key of the configuration option in the configuration file
                 true,                                               // The default value
                 new ConfigDescription("Add's a 5% chance for Spore enemies to spawn when picking vanilla mushrooms",
                 null,
                 new ConfigurationManagerAttributes { IsAdminOnly = true }) // This tag here lets the server know that only the server owner can change the value;
             );

                // This handler only logs. A synchronized value does not re-run AddSpores or change
                // the spawner subscription, so it matters only where the code reads the config
                // values afterwards.
                SynchronizationManager.OnConfigurationSynchronized += (obj, attr) =>
                {
                    if (attr.InitialSynchronization)
                    {
                        JotunnLogger.LogMessage("Initial Config sync event received for Mushroom Additions");
                    }
                    else
                    {
                        JotunnLogger.LogMessage("Config sync event received for Mushroom Additions");
                    }
                };
            }
            catch (System.Exception e)
            {
                // If a Bind call throws, the fields bound after it stay null. Awake reads
                // ModEnable and SpawnsEnable right after this method returns.
                Logger.LogWarning($"Exception caught while adding configuration values: {e}");
            }
        }
        /// <summary>
        /// Order matters here. Log must be set before any static method logs, and the config must
        /// be bound before the switches are read. AddSpores is deferred to the prefab-registered
        /// event because it looks prefabs up in the prefab cache.
        /// </summary>
        private void Awake()
        {
            Log = Logger;
            CreateConfigurationValues();
            // AddSpores is subscribed whatever the switches say. It checks ModEnable itself when
            // it runs, so a disabled mod still logs "Mod Disabled" at that point.
            PrefabManager.OnPrefabsRegistered += AddSpores;
            // Both switches must be true for the spawner handler to be attached. When either is
            // false, nothing from CreateWorldSpawners is applied for this session.
            if (ModEnable.Value && SpawnsEnable.Value)
            {
                SpawnThat.Spawners.SpawnerConfigurationManager.OnConfigure += mushroomAdditions.ConfigureBiomeSpawners;
            }
            else
            {
                Logger.LogMessage($"Spawns Disabled");
            }
        }

        /// <summary>
        /// Appends drops to the extra-drop tables of prefabs, so every instance spawned from those
        /// prefabs afterwards shares the change. Each pickable gets the same pair of entries: an
        /// inedible mushroom at weight 20 and one biome's spore prefab at a weight set per
        /// mushroom. Each call appends without checking for existing entries, so a second run adds
        /// the pair again.
        /// </summary>
        private void AddSpores()
        {
            try
            {
                // When the master switch is off, no lookup is made and all drop tables are left
                // untouched.
                if (ModEnable.Value)
                {
                    // The spore and inedible-mushroom prefabs are looked up once and shared by
                    // every block below. A prefab that is not in the cache leaves its variable
                    // null, and that fails each block that depends on it.
                    GameObject sporeforest = PrefabManager.Cache.GetPrefab<GameObject>("SporeForest_MP");
                    GameObject sporemistlands = PrefabManager.Cache.GetPrefab<GameObject>("SporeMistland_MP");
                    GameObject sporemountain = PrefabManager.Cache.GetPrefab<GameObject>("SporeMountain_MP");
                    GameObject sporenorth = PrefabManager.Cache.GetPrefab<GameObject>("SporeNorth_MP");
                    GameObject sporeplains = PrefabManager.Cache.GetPrefab<GameObject>("SporePlains_MP");
                    GameObject sporeswamp = PrefabManager.Cache.GetPrefab<GameObject>("SporeSwamp_MP");
                    // Every block below requires this prefab, so if it is missing, no pickable in
                    // either group is changed, and one message is logged per pickable.
                    GameObject UneadableMushroom = PrefabManager.Cache.GetPrefab<GameObject>("UnedibleMushroom_MP");
 
                    // First group: pickables that come from the soft dependency. If that
                    // dependency is absent, each lookup returns null and the block only logs.
                    if (MPChangesEnable.Value)
                    {

                        GameObject Pickable_Amanita = PrefabManager.Cache.GetPrefab<GameObject>("Pickable_Amanita");
                        // Unity's bool conversion of a GameObject is false for null or destroyed
                        // objects, so all three prefabs must exist before any drop is added. A
                        // prefab without a Pickable component instead throws at the next line,
                        // which the outer catch logs, ending the method with the remaining
                        // pickables unchanged.
                        if (Pickable_Amanita && UneadableMushroom && sporeforest)
                        {
                            // Weights are relative within the table. Counting only these two
                            // entries, the spore is chosen 5 times in 25 and the inedible mushroom
                            // 20 times in 25. The final odds also depend on any entries already in
                            // the table and on the table's own drop settings, which this method
                            // leaves as they are.
                            Pickable_Amanita.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = UneadableMushroom, m_stackMin = 1, m_stackMax = 1, m_weight = 20f });
                            Pickable_Amanita.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = sporeforest, m_stackMin = 1, m_stackMax = 1, m_weight = 5f });
                        }
                        else
                        {
                            Logger.LogMessage($"Prefabs not found for Pickable_Amanita additions");
                        }

                        GameObject Pickable_Parasol = PrefabManager.Cache.GetPrefab<GameObject>("Pickable_Parasol");
                        if (Pickable_Parasol && UneadableMushroom && sporeforest)
                        {
                            Pickable_Parasol.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = UneadableMushroom, m_stackMin = 1, m_stackMax = 1, m_weight = 20f });
                            // With a weight of 1 against 20, the forest spore takes 1 share in 21
                            // of these two entries, making it the rarest spore outcome in this
                            // method, together with the Chanterelle block.
                            Pickable_Parasol.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = sporeforest, m_stackMin = 1, m_stackMax = 1, m_weight = 1f });
                        }
                        else
                        {
                            Logger.LogMessage($"Prefabs not found for Pickable_Parasol additions");
                        }

                        GameObject Pickable_Bolete = PrefabManager.Cache.GetPrefab<GameObject>("Pickable_Bolete");
                        if (Pickable_Bolete && UneadableMushroom && sporeplains)
                        {
                            Pickable_Bolete.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = UneadableMushroom, m_stackMin = 1, m_stackMax = 1, m_weight = 20f });
                            // A weight of 12 against 20 gives the plains spore 12 shares in 32, or
                            // 37.5 percent, of these two entries. The Russula block below uses the
                            // same pair.
                            Pickable_Bolete.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = sporeplains, m_stackMin = 1, m_stackMax = 1, m_weight = 12f });
                        }
                        else
                        {
                            Logger.LogMessage($"Prefabs not found for Pickable_Bolete additions");
                        }

                        GameObject Pickable_Chanterelle = PrefabManager.Cache.GetPrefab<GameObject>("Pickable_Chanterelle");
                        if (Pickable_Chanterelle && UneadableMushroom && sporeforest)
                        {
                            Pickable_Chanterelle.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = UneadableMushroom, m_stackMin = 1, m_stackMax = 1, m_weight = 20f });
                            Pickable_Chanterelle.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = sporeforest, m_stackMin = 1, m_stackMax = 1, m_weight = 1f });
                        }
                        else
                        {
                            Logger.LogMessage($"Prefabs not found for Pickable_Chanterelle additions");
                        }

                        GameObject Pickable_Russula = PrefabManager.Cache.GetPrefab<GameObject>("Pickable_Russula");
                        if (Pickable_Russula && UneadableMushroom && sporeplains)
                        {
                            Pickable_Russula.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = UneadableMushroom, m_stackMin = 1, m_stackMax = 1, m_weight = 20f });
                            Pickable_Russula.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = sporeplains, m_stackMin = 1, m_stackMax = 1, m_weight = 12f });
                        }
                        else
                        {
                            Logger.LogMessage($"Prefabs not found for Pickable_Russula additions");
                        }

                        GameObject Pickable_Truffle = PrefabManager.Cache.GetPrefab<GameObject>("Pickable_Truffle");
                        if (Pickable_Truffle && UneadableMushroom && sporeswamp)
                        {
                            Pickable_Truffle.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = UneadableMushroom, m_stackMin = 1, m_stackMax = 1, m_weight = 20f });
                            // A weight of 7 against 20 gives the swamp spore 7 shares in 27 of
                            // these two entries. The Noxus block repeats this pair.
                            Pickable_Truffle.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = sporeswamp, m_stackMin = 1, m_stackMax = 1, m_weight = 7f });
                        }
                        else
                        {
                            Logger.LogMessage($"Prefabs not found for Pickable_Truffle additions");
                        }

                        GameObject Pickable_Deathcap = PrefabManager.Cache.GetPrefab<GameObject>("Pickable_Deathcap");
                        if (Pickable_Deathcap && UneadableMushroom && sporeforest)
                        {
                            Pickable_Deathcap.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = UneadableMushroom, m_stackMin = 1, m_stackMax = 1, m_weight = 20f });
                            Pickable_Deathcap.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = sporeforest, m_stackMin = 1, m_stackMax = 1, m_weight = 5f });
                        }
                        else
                        {
                            Logger.LogMessage($"Prefabs not found for Pickable_Deathcap additions");
                        }

                        GameObject Pickable_Noxus = PrefabManager.Cache.GetPrefab<GameObject>("Pickable_Noxus");
                        if (Pickable_Noxus && UneadableMushroom && sporeswamp)
                        {
                            Pickable_Noxus.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = UneadableMushroom, m_stackMin = 1, m_stackMax = 1, m_weight = 20f });
                            Pickable_Noxus.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = sporeswamp, m_stackMin = 1, m_stackMax = 1, m_weight = 7f });
                        }
                        else
                        {
                            Logger.LogMessage($"Prefabs not found for Pickable_Noxus additions");
                        }

                        GameObject Pickable_Dulcis = PrefabManager.Cache.GetPrefab<GameObject>("Pickable_Dulcis");
                        if (Pickable_Dulcis && UneadableMushroom && sporeforest)
                        {
                            Pickable_Dulcis.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = UneadableMushroom, m_stackMin = 1, m_stackMax = 1, m_weight = 20f });
                            Pickable_Dulcis.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = sporeforest, m_stackMin = 1, m_stackMax = 1, m_weight = 5f });
                        }
                        else
                        {
                            Logger.LogMessage($"Prefabs not found for Pickable_Dulcis additions");
                        }

                        GameObject Pickable_Cyan = PrefabManager.Cache.GetPrefab<GameObject>("Pickable_Cyan");
                        if (Pickable_Cyan && UneadableMushroom && sporemountain)
                        {
                            Pickable_Cyan.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = UneadableMushroom, m_stackMin = 1, m_stackMax = 1, m_weight = 20f });
                            // A weight of 10 against 20 gives the mountain spore 1 share in 3 of
                            // these two entries. The same weights are used for Foen and for the
                            // blue and yellow pickables in the second group.
                            Pickable_Cyan.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = sporemountain, m_stackMin = 1, m_stackMax = 1, m_weight = 10f });
                        }
                        else
                        {
                            Logger.LogMessage($"Prefabs not found for Pickable_Cyan additions");
                        }

                        GameObject Pickable_Foen = PrefabManager.Cache.GetPrefab<GameObject>("Pickable_Foen");
                        if (Pickable_Foen && UneadableMushroom && sporemountain)
                        {
                            Pickable_Foen.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = UneadableMushroom, m_stackMin = 1, m_stackMax = 1, m_weight = 20f });
                            Pickable_Foen.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = sporemountain, m_stackMin = 1, m_stackMax = 1, m_weight = 10f });
                        }
                        else
                        {
                            Logger.LogMessage($"Prefabs not found for Pickable_Foen additions");
                        }

                        GameObject Pickable_Cinc = PrefabManager.Cache.GetPrefab<GameObject>("Pickable_Cinc");
                        if (Pickable_Cinc && UneadableMushroom && sporemistlands)
                        {
                            Pickable_Cinc.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = UneadableMushroom, m_stackMin = 1, m_stackMax = 1, m_weight = 20f });
                            // Both entries weigh 20 here, so between just these two the mistlands
                            // spore and the inedible mushroom are equally likely, each at 20 in
                            // 40.
                            Pickable_Cinc.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = sporemistlands, m_stackMin = 1, m_stackMax = 1, m_weight = 20f });
                        }
                        else
                        {
                            Logger.LogMessage($"Prefabs not found for Pickable_Cinc additions");
                        }
                    }

                    // Second group: pickables whose prefab names have no suffix. The group runs
                    // independently of the first, so either switch can be on alone.
                    if (VanillaChangesEnable.Value)
                    {
                        GameObject Pickable_Mushroom = PrefabManager.Cache.GetPrefab<GameObject>("Pickable_Mushroom");
                        if (Pickable_Mushroom && UneadableMushroom && sporeforest)
                        {
                            Pickable_Mushroom.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = UneadableMushroom, m_stackMin = 1, m_stackMax = 1, m_weight = 20f });
                            Pickable_Mushroom.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = sporeforest, m_stackMin = 1, m_stackMax = 1, m_weight = 5f });
                        }
                        else
                        {
                            Logger.LogMessage($"Prefabs not found Pickable_Mushroom additions");
                        }

                        GameObject Pickable_Mushroom_blue = PrefabManager.Cache.GetPrefab<GameObject>("Pickable_Mushroom_blue");
                        if (Pickable_Mushroom_blue && UneadableMushroom && sporemountain)
                        {
                            Pickable_Mushroom_blue.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = UneadableMushroom, m_stackMin = 1, m_stackMax = 1, m_weight = 20f });
                            Pickable_Mushroom_blue.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = sporemountain, m_stackMin = 1, m_stackMax = 1, m_weight = 10f });
                        }
                        else
                        {
                            Logger.LogMessage($"Prefabs not found Pickable_Mushroom_blue additions");
                        }

                        GameObject Pickable_Mushroom_JotunPuffs = PrefabManager.Cache.GetPrefab<GameObject>("Pickable_Mushroom_JotunPuffs");
                        if (Pickable_Mushroom_JotunPuffs && UneadableMushroom && sporemistlands)
                        {
                            Pickable_Mushroom_JotunPuffs.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = UneadableMushroom, m_stackMin = 1, m_stackMax = 1, m_weight = 20f });
                            // A weight of 15 against 20 gives the mistlands spore 15 shares in 35
                            // of these two entries. Magecap below uses the same weights.
                            Pickable_Mushroom_JotunPuffs.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = sporemistlands, m_stackMin = 1, m_stackMax = 1, m_weight = 15f });
                        }
                        else
                        {
                            Logger.LogMessage($"Prefabs not found Pickable_Mushroom_JotunPuffs additions");
                        }

                        GameObject Pickable_Mushroom_Magecap = PrefabManager.Cache.GetPrefab<GameObject>("Pickable_Mushroom_Magecap");
                        if (Pickable_Mushroom_Magecap && UneadableMushroom && sporemistlands)
                        {
                            Pickable_Mushroom_Magecap.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = UneadableMushroom, m_stackMin = 1, m_stackMax = 1, m_weight = 20f });
                            Pickable_Mushroom_Magecap.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = sporemistlands, m_stackMin = 1, m_stackMax = 1, m_weight = 15f });
                        }
                        else
                        {
                            Logger.LogMessage($"Prefabs not found Pickable_Mushroom_Magecap additions");
                        }

                        GameObject Pickable_Mushroom_yellow = PrefabManager.Cache.GetPrefab<GameObject>("Pickable_Mushroom_yellow");
                        if (Pickable_Mushroom_yellow && UneadableMushroom && sporemountain)
                        {
                            Pickable_Mushroom_yellow.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = UneadableMushroom, m_stackMin = 1, m_stackMax = 1, m_weight = 20f });
                            Pickable_Mushroom_yellow.GetComponent<Pickable>().m_extraDrops.m_drops.Add(new DropTable.DropData { m_item = sporemountain, m_stackMin = 1, m_stackMax = 1, m_weight = 10f });
                        }
                        else
                        {
                            Logger.LogMessage($"Prefabs not found Pickable_Mushroom_yellow additions");
                        }

                    }
                }
                else
                {
                    // Logged when AddSpores runs with the master switch off. This can be well
                    // after Awake, since it waits for the prefab event.
                    Logger.LogMessage($"Mod Disabled");
                }
                
            }
            catch (System.Exception e)
            {
                // A single catch wraps every block, so one exception skips all the pickables that
                // come after it in the order above, while the drops already added stay in place.
                Logger.LogWarning($"Exception caught while updating drops: {e}");
            }
        }
        /// <summary>
        /// Static handler attached to the spawner library's configure event in Awake. It only
        /// forwards the collection to CreateWorldSpawners and writes any exception that escapes to
        /// the console rather than to Log.
        /// </summary>
        public static void ConfigureBiomeSpawners(ISpawnerConfigurationCollection config)
        {
            try
            {
                CreateWorldSpawners(config);
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine($"Something went horribly wrong: {e.Message}\nStackTrace:\n{e.StackTrace}");
            }
        }

        /// <summary>
        /// Defines eight world spawners, one per biome, each spawning a single creature prefab.
        /// Every block shares the same settings: spawn chance 25, an interval of 600 seconds (ten
        /// minutes), pack size 1 to 1, at most one alive, 30 to 60 units from the player, at least
        /// 50 from others, a center-distance condition of 1500 and a minimum altitude of 5. The
        /// blocks differ only in the index, prefab, biome and carried item, so a shared change must
        /// be made in all eight.
        /// </summary>
        static void CreateWorldSpawners(ISpawnerConfigurationCollection config)
        {
            try
            {
                // Each block passes its own index to ConfigureWorldSpawner, and these indices run
                // down from 20507 to 20500 with no repeats. Reusing one would make two blocks
                // configure the same spawner.
                config.ConfigureWorldSpawner(20507)
                    .SetPrefabName("MushroomDeepNorth_MP")
                    .SetTemplateName("Nom Nom")
                    .SetConditionBiomes(Heightmap.Biome.DeepNorth)
                    .SetSpawnChance(25)
                    .SetSpawnInterval(System.TimeSpan.FromSeconds(600))
                    .SetPackSizeMin(1)
                    .SetPackSizeMax(1)
                    .SetMaxSpawned(1)
                    .SetSpawnAtDistanceToPlayerMin(30f)
                    .SetSpawnAtDistanceToPlayerMax(60f)
                    .SetMinDistanceToOther(50f)
                    .SetConditionDistanceToCenter(1500f)
                    .SetConditionNearbyPlayersCarryItem(50, "RawCinc")
                    .SetConditionAltitudeMin(5.0f);

                // Same settings as the block above, for the AshLands biome, with the item
                // condition set on SurtlingCore.
                config.ConfigureWorldSpawner(20506)
                    .SetPrefabName("MushroomAshLands_MP")
                    .SetTemplateName("Nom Nom")
                    .SetConditionBiomes(Heightmap.Biome.AshLands)
                    .SetSpawnChance(25)
                    .SetSpawnInterval(System.TimeSpan.FromSeconds(600))
                    .SetPackSizeMin(1)
                    .SetPackSizeMax(1)
                    .SetMaxSpawned(1)
                    .SetSpawnAtDistanceToPlayerMin(30f)
                    .SetSpawnAtDistanceToPlayerMax(60f)
                    .SetMinDistanceToOther(50f)
                    .SetConditionDistanceToCenter(1500f)
                    .SetConditionNearbyPlayersCarryItem(50, "SurtlingCore")
                    .SetConditionAltitudeMin(5.0f);


                // Mistlands block. Its carried-item condition names MushroomMagecap, an item name
                // with no suffix, like the vanilla pickables above.
                config.ConfigureWorldSpawner(20505)
                    .SetPrefabName("MushroomMistlands_MP")
                    .SetTemplateName("Nom Nom")
                    .SetConditionBiomes(Heightmap.Biome.Mistlands)
                    .SetSpawnChance(25)
                    .SetSpawnInterval(System.TimeSpan.FromSeconds(600))
                    .SetPackSizeMin(1)
                    .SetPackSizeMax(1)
                    .SetMaxSpawned(1)
                    .SetSpawnAtDistanceToPlayerMin(30f)
                    .SetSpawnAtDistanceToPlayerMax(60f)
                    .SetMinDistanceToOther(50f)
                    .SetConditionDistanceToCenter(1500f)
                    .SetConditionNearbyPlayersCarryItem(50, "MushroomMagecap")
                    .SetConditionAltitudeMin(5.0f);


                // Plains block, keyed on RawRussula. The Russula pickable also drops the plains
                // spore in AddSpores.
                config.ConfigureWorldSpawner(20504)
                    .SetPrefabName("MushroomPlains_MP")
                    .SetTemplateName("Nom Nom")
                    .SetConditionBiomes(Heightmap.Biome.Plains)
                    .SetSpawnChance(25)
                    .SetSpawnInterval(System.TimeSpan.FromSeconds(600))
                    .SetPackSizeMin(1)
                    .SetPackSizeMax(1)
                    .SetMaxSpawned(1)
                    .SetSpawnAtDistanceToPlayerMin(30f)
                    .SetSpawnAtDistanceToPlayerMax(60f)
                    .SetMinDistanceToOther(50f)
                    .SetConditionDistanceToCenter(1500f)
                    .SetConditionNearbyPlayersCarryItem(50, "RawRussula")
                    .SetConditionAltitudeMin(5.0f);

                // Mountain block, keyed on RawCyan.
                config.ConfigureWorldSpawner(20503)
                    .SetPrefabName("MushroomMountain_MP")
                    .SetTemplateName("Nom Nom")
                    .SetConditionBiomes(Heightmap.Biome.Mountain)
                    .SetSpawnChance(25)
                    .SetSpawnInterval(System.TimeSpan.FromSeconds(600))
                    .SetPackSizeMin(1)
                    .SetPackSizeMax(1)
                    .SetMaxSpawned(1)
                    .SetSpawnAtDistanceToPlayerMin(30f)
                    .SetSpawnAtDistanceToPlayerMax(60f)
                    .SetMinDistanceToOther(50f)
                    .SetConditionDistanceToCenter(1500f)
                    .SetConditionNearbyPlayersCarryItem(50, "RawCyan")
                    .SetConditionAltitudeMin(5.0f);

                // Swamp block, keyed on RawNoxus.
                config.ConfigureWorldSpawner(20502)
                    .SetPrefabName("MushroomSwamp_MP")
                    .SetTemplateName("Nom Nom")
                    .SetConditionBiomes(Heightmap.Biome.Swamp)
                    .SetSpawnChance(25)
                    .SetSpawnInterval(System.TimeSpan.FromSeconds(600))
                    .SetPackSizeMin(1)
                    .SetPackSizeMax(1)
                    .SetMaxSpawned(1)
                    .SetSpawnAtDistanceToPlayerMin(30f)
                    .SetSpawnAtDistanceToPlayerMax(60f)
                    .SetMinDistanceToOther(50f)
                    .SetConditionDistanceToCenter(1500f)
                    .SetConditionNearbyPlayersCarryItem(50, "RawNoxus")
                    .SetConditionAltitudeMin(5.0f);

                // Forest block, keyed on RawDeathCap and limited to the BlackForest biome.
                config.ConfigureWorldSpawner(20501)
                    .SetPrefabName("MushroomForest_MP")
                    .SetTemplateName("Nom Nom")
                    .SetConditionBiomes(Heightmap.Biome.BlackForest)
                    .SetSpawnChance(25)
                    .SetSpawnInterval(System.TimeSpan.FromSeconds(600))
                    .SetPackSizeMin(1)
                    .SetPackSizeMax(1)
                    .SetMaxSpawned(1)
                    .SetSpawnAtDistanceToPlayerMin(30f)
                    .SetSpawnAtDistanceToPlayerMax(60f)
                    .SetMinDistanceToOther(50f)
                    .SetConditionDistanceToCenter(1500f)
                    .SetConditionNearbyPlayersCarryItem(50, "RawDeathCap")
                    .SetConditionAltitudeMin(5.0f);

                // Meadows block with the lowest index, keyed on RawChlorophyllum.
                config.ConfigureWorldSpawner(20500)
                    .SetPrefabName("MushroomMeadows_MP")
                    .SetTemplateName("Nom Nom")
                    .SetConditionBiomes(Heightmap.Biome.Meadows)
                    .SetSpawnChance(25)
                    .SetSpawnInterval(System.TimeSpan.FromSeconds(600))
                    .SetPackSizeMin(1)
                    .SetPackSizeMax(1)
                    .SetMaxSpawned(1)
                    .SetSpawnAtDistanceToPlayerMin(30f)
                    .SetSpawnAtDistanceToPlayerMax(60f)
                    .SetMinDistanceToOther(50f)
                    .SetConditionDistanceToCenter(1500f)
                    .SetConditionNearbyPlayersCarryItem(50, "RawChlorophyllum")
                    .SetConditionAltitudeMin(5.0f);
            }
            catch (System.Exception e)
            {
                // Uses the static Log set in Awake. A throw from any block stops the blocks after
                // it, while the spawners configured before it remain in the collection.
                Log.LogError(e);
            }
        }
    }
}
