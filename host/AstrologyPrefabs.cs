// The astrology bundle: an "Astrology"+id map prefab a level, with its temples, star altars, barriers and boss.
using UnityEngine;

public static class AstrologyPrefabs
{
    public static AssetBundle Astrology(AssetBundle bundle)
    {
        return bundle;
    }
}
