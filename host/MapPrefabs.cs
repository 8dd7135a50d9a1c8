// The campaign maps of the map bundles 1 to 3: each map prefab built from the server's map data (GET_LEVEL_CAMPAIGN) when
// it is loaded. The hero comes in at the origin; up the map stand the enemy camp with a wave a creep type of the map, its
// walls, then on boss maps the boss camp of the boss the data names with its walls, and last the victory port, which
// opens once every camp is passed (at once on a map without creeps).
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public static class MapPrefabs
{
    public static GameObject Child(GameObject parent, string name, float x, float y, params Type[] components)
    {
        var go = EngineLoop.NewObject(name, parent.transform, components);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static SkeletonAnimation Skin(GameObject go, params string[] animations)
    {
        var skeleton = go.GetComponent<SkeletonAnimation>();
        skeleton.skeletonDataAsset = (SkeletonDataAsset)Bundles.Skeleton(animations)();
        return skeleton;
    }

    public static BoxCollider2D Box(GameObject go, float w, float h, bool trigger)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>A camp wall across the way at height y: the collider, and its skeleton on a WallMn child.</summary>
    public static BarrierScript Wall(GameObject map, int campID, float y)
    {
        var wall = Child(map, "Wall" + campID, 0, y);
        Box(wall, 8, 0.5f, false);
        Skin(Child(wall, "Skeleton", 0, 0, typeof(SkeletonAnimation), typeof(WallMn)), "up:0.5", "down:0.5");
        var barrier = wall.AddComponent<BarrierScript>();
        barrier.CampID = campID;
        return barrier;
    }

    /// <summary>A port: its sprite, its skeleton ("on", "off", ...) and trigger.</summary>
    public static TeleportScript Port(GameObject map, string name, float x, float y, TELEPORT_TYPE type, bool active)
    {
        var go = Child(map, name, x, y, typeof(SkeletonAnimation), typeof(MeshRenderer));
        go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "port" };
        Skin(go, "on:0.5", "off:0.5");
        Box(go, 1, 1, true);
        var port = go.AddComponent<TeleportScript>();
        port.type = type;
        port.Active = active;
        return port;
    }

    static GameObject Map(int index)
    {
        var data = DataManager.Instance.ListDataMap[index];
        var map = EngineLoop.NewPrefab(ToolsHelper.GetMapBundleName(index));
        var waves = new List<Wave>();
        var boss = (BossType?)null;
        foreach (var type in data.typesEnemy)
        {
            if (Enum.TryParse(type.ToString(), out BossType b)) boss = b;
            else waves.Add(new Wave { unit = new[] { new CampUnit { type = type, number = 2, level = 0 } }, DelayTime = 3 });
        }
        if (waves.Count > 0)
        {
            var go = Child(map, "EnemyCamp", 0, 8);
            Box(go, 6, 6, true);
            var camp = go.AddComponent<EnemyCamp>();
            camp.CampID = 1;
            camp.typeCamp = TYPE_OF_ENEMY_CAMP.wave;
            camp.waves = waves.ToArray();
            Wall(map, 1, 4.5f);
            Wall(map, 1, 11.5f);
        }
        if (boss != null)
        {
            var go = Child(map, "BossCamp", 0, 20);
            Box(go, 8, 8, true);
            Child(go, "SpawnPos", 0, 2);
            var camp = go.AddComponent<BossCamp>();
            camp.Boss = boss.Value;
            camp.CampID = 2;
            var drops = data.ListDropItem.Count > 0 ? data.ListDropItem : new List<DropItem> { new DropItem("gold", "100") };
            typeof(BossCamp).GetField("DropItems", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(camp, drops);
            Wall(map, 2, 15.5f);
            Wall(map, 2, 24.5f);
        }
        Port(map, "PortVictory", 0, 27, TELEPORT_TYPE.type_victory, waves.Count == 0);
        return map;
    }

    public static AssetBundle Maps(AssetBundle bundle, int chapter)
    {
        int first = chapter == 1 ? 0 : chapter == 2 ? 10 : 25, end = chapter == 1 ? 10 : chapter == 2 ? 25 : 44;
        for (int i = first; i < end; i++)
        {
            int index = i;
            bundle.Add(ToolsHelper.GetMapBundleName(index), () => Map(index));
        }
        return bundle;
    }
}
