// The tutorial's content: the map "0_MapTutorial" of map bundle 0, the boss "Boss1Tutorial" and the config bundle's
// "weather_tutorial", "boss1_tutorial" and "boss1_income".
using UnityEngine;

public static class TutorialPrefabs
{
    public static AssetBundle Map(AssetBundle bundle)
    {
        return bundle.Add("0_MapTutorial", () => EngineLoop.NewPrefab("0_MapTutorial"));
    }

    public static AssetBundle Bosses(AssetBundle bundle)
    {
        return bundle;
    }

    public static AssetBundle Config(AssetBundle bundle)
    {
        return bundle;
    }
}
