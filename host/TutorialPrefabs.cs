// The tutorial's content: the map "0_MapTutorial" of map bundle 0, the boss "Boss1Tutorial" and the config bundle's
// "weather_tutorial", "boss1_tutorial" and "boss1_income".
using System;
using Spine.Unity;
using UnityEngine;

public static class TutorialPrefabs
{
    static void Trigger(GameObject go, float w, float h)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = true;
    }

    /// <summary>The map: the hero starts at the origin; arrows point up the path to the boss camp, whose trigger
    /// spans the path at y 8, its wall closing behind at y 6 and the boss coming in at y 14.</summary>
    public static AssetBundle Map(AssetBundle bundle)
    {
        return bundle.Add("0_MapTutorial", () =>
        {
            var map = EngineLoop.NewPrefab("0_MapTutorial", typeof(Map0Tutorial));
            var target = MapPrefabs.Child(map, "TargetPosition", 0, 1);
            var arrows = new SkeletonAnimation[3];
            for (int i = 0; i < 3; i++) arrows[i] = MapPrefabs.Child(target, "Arrow" + i, 0, 1 + 2 * i, typeof(SkeletonAnimation)).GetComponent<SkeletonAnimation>();
            target.AddComponent<TargetPosition>().arrowAnimation = arrows;
            var wall = MapPrefabs.Child(map, "Barrier", 0, 6);
            wall.AddComponent<BoxCollider2D>().size = new Vector2(8, 1);
            MapPrefabs.Child(wall, "Skeleton", 0, 0, typeof(SkeletonAnimation));
            wall.AddComponent<BarrierScript>().CampID = 1;
            var camp = MapPrefabs.Child(map, "BossCampTutorial", 0, 8);
            MapPrefabs.Child(camp, "SpawnPos", 0, 6);
            Trigger(camp, 8, 1);
            camp.AddComponent<BossCampTutorial>().CampID = 1;
            return map;
        });
    }

    /// <summary>The tutorial dragon: its skill-2 bullet first (child 0), the skeleton with the events its code waits
    /// for, a solid body, and the bullets it spawns.</summary>
    public static AssetBundle Bosses(AssetBundle bundle)
    {
        return bundle.Add("Boss1Tutorial", () =>
        {
            var boss = EngineLoop.NewPrefab("Boss1Tutorial");
            MapPrefabs.Child(boss, "BulletSkill2", 0, 0).SetActive(false);
            var data = ScriptableObject.CreateInstance<SkeletonDataAsset>();
            data.AddAnimation("income", 2f);
            foreach (var attack in new[] { "atk3", "skill1", "skill3_l", "skill3_r" }) data.AddAnimation(attack, 0.8f, ("onatk", 0.4f));
            data.AddAnimation("ultimate", 2f, ("oneffect", 0.5f), ("onatk", 1f));
            data.AddBone("head2", 0, 1.5f);
            boss.AddComponent<SkeletonAnimation>().skeletonDataAsset = data;
            boss.AddComponent<MeshRenderer>();
            boss.AddComponent<Rigidbody2D>();
            boss.AddComponent<CircleCollider2D>().radius = 1.5f;
            var dragon = boss.AddComponent<BossDragonTutorial>();
            dragon.bulletNormal = dragon.BulletSkill2L = dragon.BulletSkill2R = Bullet<BulletNormal>("BulletNormal");
            dragon.BulletSkill1 = Bullet<BossBullet>("BossBullet");
            dragon.BulletUltimate = Bullet<Boss1TutorialUltimateBullet>("Boss1TutorialUltimateBullet");
            return boss;
        });
    }

    static GameObject Bullet<T>(string name) where T : Component
    {
        var bullet = EngineLoop.NewPrefab(name, typeof(Rigidbody2D));
        Trigger(bullet, 0.5f, 0.5f);
        bullet.AddComponent<T>();
        return bullet;
    }

    /// <summary>The boss entrance's effects: art only.</summary>
    public static AssetBundle Config(AssetBundle bundle)
    {
        foreach (var name in new[] { "weather_tutorial", "boss1_tutorial", "boss1_income" })
            bundle.Add(name, () => EngineLoop.NewPrefab(name));
        return bundle;
    }
}
