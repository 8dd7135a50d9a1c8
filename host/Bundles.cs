// The asset bundles' declarations: the server's config names them by URL ("bundle://..."), and this machine serves
// them. Prefabs whose structure the game's code depends on are built in a few lines each; data assets come from the
// plain data files in host/data; all other art is a blank placeholder.
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Spine.Unity;
using UnityEngine;

public static class Bundles
{
    static string DataFile(string name)
    {
        return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", name));
    }

    static AssetBundle Bundle(string name)
    {
        return new AssetBundle(name) { BlankArt = true };
    }

    /// <summary>A data asset filled from host/data/NAME.json.</summary>
    static Func<UnityEngine.Object> Data<T>(string name) where T : ScriptableObject
    {
        return () =>
        {
            var asset = ScriptableObject.CreateInstance<T>();
            JsonConvert.PopulateObject(DataFile(name + ".json"), asset);
            return asset;
        };
    }

    /// <summary>Skeleton data: each animation's length and the events it fires, as "name:length:event@time,...".</summary>
    public static Func<UnityEngine.Object> Skeleton(params string[] animations)
    {
        return () =>
        {
            var asset = new SkeletonDataAsset();
            foreach (var a in animations)
            {
                var parts = a.Split(':');
                var events = parts.Length > 2 ? parts[2].Split(',') : new string[0];
                var list = new (string, float)[events.Length];
                for (int i = 0; i < events.Length; i++)
                {
                    var e = events[i].Split('@');
                    list[i] = (e[0], float.Parse(e[1], System.Globalization.CultureInfo.InvariantCulture));
                }
                asset.AddAnimation(parts[0], float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture), list);
            }
            return asset;
        };
    }

    public static void Declare()
    {
        Resources.Declare("sound", () => new TextAsset(Encoding.UTF8.GetBytes("bundle://sound/0")));
        AssetBundle.Declare("bundle://sound/0", () => Bundle("sound"));
        AssetBundle.Declare("bundle://ui", () => Bundle("ui"));
        AssetBundle.Declare("bundle://item", () => Bundle("item")
            .Add("Hero_card", () => EngineLoop.NewPrefab("Hero_card")));
        AssetBundle.Declare("bundle://config", () => TutorialPrefabs.Config(Bundle("config"))
            .Add("DataBossDefault", Data<DataBossDefault>("DataBossDefault"))
            .Add("DataEnemyDefault", Data<DataEnemyDefault>("DataEnemyDefault"))
            .Add("DataGameConfig", Data<DataGameConfig>("DataGameConfig"))
            .Add("GamePlayResource", Prefabs.GamePlayResource));
        AssetBundle.Declare("bundle://hero/0", () => Prefabs.Heroes(Bundle("hero")));
        AssetBundle.Declare("bundle://enemy/0", () => EnemyPrefabs.Enemies(Bundle("enemy")));
        AssetBundle.Declare("bundle://boss/0", () => EnemyPrefabs.Bosses(TutorialPrefabs.Bosses(Bundle("boss"))));
        AssetBundle.Declare("bundle://map/0", () => TutorialPrefabs.Map(Bundle("map0")));
        for (int i = 1; i < 4; i++)
        {
            int chapter = i;
            AssetBundle.Declare("bundle://map/" + i, () => MapPrefabs.Maps(Bundle("map" + chapter), chapter));
        }
        AssetBundle.Declare("bundle://astrology/0", () => AstrologyPrefabs.Astrology(Bundle("astrology")));
    }
}
