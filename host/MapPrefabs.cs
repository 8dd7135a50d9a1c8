// The campaign maps of the map bundles 1 to 3: each map prefab with its camps and objects.
using UnityEngine;

public static class MapPrefabs
{
    public static AssetBundle Maps(AssetBundle bundle, int chapter)
    {
        return bundle;
    }
}
