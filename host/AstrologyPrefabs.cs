// The astrology bundle: an "Astrology"+id map prefab a level, with its temples, star altars, barriers and boss.
// The hero comes in at the origin; the temples stand around it, the gate they open north of them, then on the way
// north each altar with the barrier it opens, and last the altar that reveals the boss. A creep camp stands aside.
using System;
using Spine.Unity;
using UnityEngine;

public static class AstrologyPrefabs
{
    // Level id (LevelAstrologyModel.level), its boss (the boss bundle's prefab), temples, altars that open a barrier.
    static readonly (int id, string boss, int temples, int barriers)[] levels =
    {
        (1, "Boss1", 2, 1),
        (2, "Boss2", 3, 1),
        (3, "Boss3", 3, 2),
    };

    static void Skin(SkeletonAnimation skeleton, params string[] animations)
    {
        // Runs the skeleton factory at once, so each call gets its own data asset; each string is
        // "name:length".
        skeleton.skeletonDataAsset = (SkeletonDataAsset)Bundles.Skeleton(animations)();
    }

    static GameObject Map(int id, string bossName, int temples, int barriers)
    {
        var map = EngineLoop.NewPrefab("Astrology" + id);
        var controller = map.AddComponent<MapAstrologyController>();
        controller.miniMapCameraPos = new Vector3(0, 6, -10);
        controller.miniMapCamerasize = 10;

        for (int i = 0; i < temples; i++)
        {
            // Spreads the temples evenly over x -4 to 4 at y 3: with 2 temples x is -4 and 4, with
            // 3 it is -4, 0 and 4. The table's temple counts are all at least two.
            var temple = MapPrefabs.Child(map, "Temple" + i, -4 + 8f * i / (temples - 1), 3, typeof(SkeletonAnimation), typeof(MeshRenderer));
            Skin(temple.GetComponent<SkeletonAnimation>(), "idle_off:1", "active:1", "idle_on:1");
            temple.AddComponent<CircleCollider2D>().radius = 0.8f;
            temple.AddComponent<AstrologyTemp>().countDownBar.SetActive(false);
        }

        // The gate is the controller's own ActiveLockgate, not a new object; it is moved to y 6,
        // between the temples (y 3) and the first altar (y 9).
        var gate = controller.ActiveLockgate;
        gate.transform.localPosition = new Vector3(0, 6, 0);
        gate.LockDirection = LOckGateType.VLock;
        gate.OpentDirection = LOckGateType.OpentUp;
        Skin(gate.gameObject.AddComponent<SkeletonAnimation>(), "v_idle_off:1", "v_idle_on:1", "v_open_up:0.8");
        MapPrefabs.Child(gate.gameObject, "HLock", 0, 0).AddComponent<BoxCollider2D>().size = new Vector2(4, 0.5f);
        MapPrefabs.Child(gate.gameObject, "VLock", 0, 0).AddComponent<BoxCollider2D>().size = new Vector2(4, 0.5f);
        // Both lock bars start hidden.
        gate.transform.GetChild(0).gameObject.SetActive(false);
        gate.transform.GetChild(1).gameObject.SetActive(false);

        // k runs from 0 to barriers inclusive. For level 3 (barriers 2), altars stand at y 9, 13
        // and 17, barriers at 11 and 15, and the boss at 21.
        for (int k = 0; k <= barriers; k++)
        {
            float y = 9 + 4 * k;
            var altar = MapPrefabs.Child(map, "Altar" + k, 0, y, typeof(CircleCollider2D));
            altar.GetComponent<CircleCollider2D>().isTrigger = true;
            altar.GetComponent<CircleCollider2D>().radius = 1;
            var put = altar.AddComponent<AstrologyPutStar>();
            Skin(put.animationSkeleton, "idle_off:1", "on:1.2", "idle_on:1");
            // CampID starts at 1 and is shared with the barrier built below for the same k, which
            // pairs each altar with the barrier it opens.
            put.CampID = k + 1;
            put.isLastCam = k == barriers;
            if (put.isLastCam)
            {
                // Moves the boss holder under the map root, so it is placed in map space 4 above
                // the last altar rather than under the altar.
                put.BossObject.transform.SetParent(map.transform, false);
                put.BossObject.transform.localPosition = new Vector3(0, y + 4, 0);
                // Builds a fresh boss bundle and parents the named boss prefab under the holder;
                // the holder is then deactivated so the boss stays hidden until the last altar
                // reveals it.
                EnemyPrefabs.Bosses(new AssetBundle("boss")).LoadAsset<GameObject>(bossName).transform.SetParent(put.BossObject.transform, false);
                put.BossObject.SetActive(false);
                continue;
            }
            // Each barrier stands 2 above its altar, halfway to the next altar.
            var barrier = MapPrefabs.Child(map, "Barrier" + k, 0, y + 2, typeof(BoxCollider2D));
            barrier.GetComponent<BoxCollider2D>().size = new Vector2(4, 0.5f);
            var wall = barrier.AddComponent<BarrierAstrologyScript>();
            wall.CampID = k + 1;
            Skin(wall.animationSkeleton, "idle_close:1", "up:0.5", "down:0.5", "idle_open:1");
        }

        var camp = MapPrefabs.Child(map, "EnemyCamp", 8, 0, typeof(BoxCollider2D));
        camp.GetComponent<BoxCollider2D>().isTrigger = true;
        camp.GetComponent<BoxCollider2D>().size = new Vector2(3, 3);
        var enemyCamp = camp.AddComponent<EnemyCamp>();
        // 100+id keeps the creep camp's id apart from the altar and barrier ids, which run from 1
        // to 3.
        enemyCamp.CampID = 100 + id;
        enemyCamp.typeCamp = TYPE_OF_ENEMY_CAMP.bunchEnemy;
        enemyCamp.waves = new[] { new Wave { unit = new[] { new CampUnit { type = Enemy_TYPE.Goblin, number = 2 } } } };
        return map;
    }

    public static AssetBundle Astrology(AssetBundle bundle)
    {
        foreach (var l in levels)
        {
            var level = l;
            // The map is only built when this bundle entry is loaded.
            bundle.Add("Astrology" + level.id, () => Map(level.id, level.boss, level.temples, level.barriers));
        }
        return bundle;
    }
}
