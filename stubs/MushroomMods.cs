// Stand-in for the two mushroom mods that the plug-in depends on: only their plug-in ids, which
// its dependency declarations name. Their prefabs come from the start's prefab list.
public class MushroomMonsters
{
    public const string MMGUID = "stand-in.mushroommonsters";
}

namespace MushroomPlus
{
    public class Mushroom_Plus
    {
        public const string PluginGUID = "stand-in.mushroomplus";
    }
}
