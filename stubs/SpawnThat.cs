// Stand-in for Spawn That, the mod that configures the game's world spawners: the configure
// event, a collection that keeps each spawner by id, and the world spawner builder that records
// every setting it is given. No creature is spawned.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using SpawnThat.Spawners.WorldSpawner;

namespace SpawnThat
{
    public class SpawnThatPlugin
    {
        public const string PluginGUID = "stand-in.spawnthat";
    }
}

namespace SpawnThat.Spawners
{
    public static class SpawnerConfigurationManager
    {
        // Raised by the host when a world loads, with the collection to configure spawners in.
        public static Action<ISpawnerConfigurationCollection> OnConfigure;
    }

    public interface ISpawnerConfigurationCollection
    {
        WorldSpawnerBuilder ConfigureWorldSpawner(int id);
    }

    public class SpawnerConfigurationCollection : ISpawnerConfigurationCollection
    {
        public SortedDictionary<int, WorldSpawnerBuilder> WorldSpawners { get; } = new SortedDictionary<int, WorldSpawnerBuilder>();

        public WorldSpawnerBuilder ConfigureWorldSpawner(int id)
        {
            // A reused id gets the same spawner entry.
            if (!WorldSpawners.TryGetValue(id, out WorldSpawnerBuilder builder))
            {
                builder = new WorldSpawnerBuilder();
                WorldSpawners.Add(id, builder);
            }
            return builder;
        }
    }
}

namespace SpawnThat.Spawners.WorldSpawner
{
    public class WorldSpawnerBuilder
    {
        // Each setting's value as text, by the name of its Set call, in the order first set.
        public Dictionary<string, string> Settings { get; } = new Dictionary<string, string>();

        private WorldSpawnerBuilder Set(object value, [CallerMemberName] string call = "")
        {
            Settings[call.Substring("Set".Length)] = Convert.ToString(value, CultureInfo.InvariantCulture);
            return this;
        }

        public WorldSpawnerBuilder SetPrefabName(string prefabName) => Set(prefabName);

        public WorldSpawnerBuilder SetTemplateName(string templateName) => Set(templateName);

        public WorldSpawnerBuilder SetConditionBiomes(params Heightmap.Biome[] biomes) => Set(string.Join(", ", biomes));

        public WorldSpawnerBuilder SetSpawnChance(float chance) => Set(chance);

        public WorldSpawnerBuilder SetSpawnInterval(TimeSpan interval) => Set(interval);

        public WorldSpawnerBuilder SetPackSizeMin(int packSizeMin) => Set(packSizeMin);

        public WorldSpawnerBuilder SetPackSizeMax(int packSizeMax) => Set(packSizeMax);

        public WorldSpawnerBuilder SetMaxSpawned(int maxSpawned) => Set(maxSpawned);

        public WorldSpawnerBuilder SetSpawnAtDistanceToPlayerMin(float distance) => Set(distance);

        public WorldSpawnerBuilder SetSpawnAtDistanceToPlayerMax(float distance) => Set(distance);

        public WorldSpawnerBuilder SetMinDistanceToOther(float distance) => Set(distance);

        public WorldSpawnerBuilder SetConditionDistanceToCenter(float distance) => Set(distance);

        public WorldSpawnerBuilder SetConditionNearbyPlayersCarryItem(int distance, params string[] itemPrefabNames) => Set($"{string.Join(", ", itemPrefabNames)} within {distance}");

        public WorldSpawnerBuilder SetConditionAltitudeMin(float altitude) => Set(altitude);
    }
}
