// The prefabs of the enemy and boss bundles: creeps, bosses and their skeleton data.
using UnityEngine;

public static class EnemyPrefabs
{
    public static AssetBundle Enemies(AssetBundle bundle)
    {
        return bundle;
    }

    public static AssetBundle Bosses(AssetBundle bundle)
    {
        return bundle;
    }
}
