// Stand-in for the game's own types that the plug-in edits or names: pickables with their extra
// drop tables, and the biomes that world spawners are bound to.
using System.Collections.Generic;
using UnityEngine;

public class Pickable : MonoBehaviour
{
    public DropTable m_extraDrops = new DropTable();
}

public class DropTable
{
    public List<DropData> m_drops = new List<DropData>();

    public struct DropData
    {
        public GameObject m_item;
        public int m_stackMin;
        public int m_stackMax;
        public float m_weight;
    }
}

public class Heightmap : MonoBehaviour
{
    public enum Biome
    {
        Meadows,
        Swamp,
        Mountain,
        BlackForest,
        Plains,
        AshLands,
        DeepNorth,
        Mistlands
    }
}
