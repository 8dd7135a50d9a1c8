// The campaign maps of the map bundles 1 to 3: each map prefab built from the server's map data (GET_LEVEL_CAMPAIGN) when
// it is loaded. The hero comes in at the origin; up the map stand the enemy camp with a wave a creep type of the map, its
// walls, then on boss maps the boss camp of the boss the data names with its walls, and last the victory port, which
// opens once every camp is passed (at once on a map without creeps); that way is closed at its sides and top. The map
// objects stand on the first three maps, beside and below the start (and a coin up the way of the first); on the
// fourth a bridge crosses water below the start.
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

    /// <summary>A map object: a blank renderer, its skeleton with these animations (if any), a box w by h (a circle of radius
    /// w when h is 0) and its script.</summary>
    static T Put<T>(GameObject parent, string name, float x, float y, float w, float h, bool trigger, params string[] animations)
        where T : Component
    {
        var go = Child(parent, name, x, y, typeof(MeshRenderer));
        if (animations.Length > 0) Skin(go, animations);
        if (h > 0) Box(go, w, h, trigger);
        else
        {
            var circle = go.AddComponent<CircleCollider2D>();
            circle.radius = w;
            circle.isTrigger = trigger;
        }
        return go.AddComponent<T>();
    }

    /// <summary>A gate locked by a bar across the way (its HLock and VLock children, the one of its LockDirection shown at
    /// Start), with a trigger that opens it for the hero holding its key.</summary>
    static LockGate Gate(GameObject parent, float x, float y, LOckGateType lockDirection, LOckGateType opening)
    {
        var gate = Put<LockGate>(parent, "LockGate", x, y, 2, 2, true, "h_idle_off:1", "v_idle_off:1", "h_idle_on:1", "v_idle_on:1",
            "v_open_left:0.5", "v_open_right:0.5", "h_open_up:0.5", "h_open_down:0.5");
        Box(Child(gate.gameObject, "HLock", 0, 0), 2, 0.5f, false).gameObject.SetActive(false);
        Box(Child(gate.gameObject, "VLock", 0, 0), 0.5f, 2, false).gameObject.SetActive(false);
        gate.LockDirection = lockDirection;
        gate.OpentDirection = opening;
        return gate;
    }

    /// <summary>A bridge or trap moving from its Begin child to its End child (dx further) and back: the moving part, a box
    /// of the given size, is the third child.</summary>
    static GameObject Mobile<T>(GameObject map, string name, float x, float y, float dx, float size, bool trigger) where T : Component
    {
        var mobile = Child(map, "MobileBridge", x, y);
        Child(mobile, "Begin", 0, 0);
        Child(mobile, "End", dx, 0);
        var part = Put<T>(mobile, name, 0, 0, size, size, trigger).gameObject;
        mobile.AddComponent<MobileBridge>();
        return part;
    }

    static GameObject Bullet(string name) { return EnemyPrefabs.Bullet(name, typeof(BulletTrapCannon)); }

    /// <summary>The map objects of the first campaign maps, away from the hero's way up: on each map one straight to the
    /// left (y 0), one to the right, one down (x 0), one down each diagonal, and one each side of the row 4 below.</summary>
    static void Objects(GameObject map, int index)
    {
        string[] bridge = { "idle:1", "break:0.5" };
        if (index == 0)
        {
            // A coin on the way up; traps that hurt; past the spikes a health drop and the fountain heal.
            var coin = Put<InGameItemController>(map, "Coin", 0, 2, 0.3f, 0, false, "idle:1", "collect:0.5");
            coin.tag = "IngameItem";
            coin.igiModel = new InGameItemModel(INGAME_ITEM_TYPE.gold, 10);
            Put<TrapSpike>(map, "TrapSpike", -12, 0, 1, 1, true, "animation:1:on@0.3,off@0.8");
            Put<Fountain>(map, "Fountain", -18, 0, 1.5f, 1.5f, true, "idle:1", "idle_on:0.5", "idle_on_loop:1", "de_active:0.5",
                "active:0.5").CoolDownDefault = 10;
            var potion = Put<InGameItemController>(map, "HealthDrop", -14.5f, 0, 0.3f, 0, false, "idle:1", "collect:0.5");
            potion.tag = "IngameItem";
            potion.igiModel = new InGameItemModel(INGAME_ITEM_TYPE.blood1, 50);
            Put<TrapCannon>(map, "TrapCannon", 13, 0, 1, 1, false, "atk_top:0.5:onatk@0.2", "atk_R:0.5:onatk@0.2",
                "atk_bot:0.5:onatk@0.2", "atk_L:0.5:onatk@0.2", "atk_LR:0.5:onatk@0.2", "atk_topbot:0.5:onatk@0.2",
                "atk_all:0.5:onatk@0.2").bullet = Bullet("BulletTrapCannon");
            Put<TrapSword>(map, "TrapSword", 0, -10, 1, 1, false);
            Put<TrapGas>(map, "TrapGas", -8, -8, 1, 0, true);
            var bows = Put<ParentTrapBow>(map, "ParentTrapBow", 8, -8, 3, 3, true).gameObject;
            var bow = Put<TrapBow>(bows, "TrapBow", 0, 1.5f, 0.5f, 0.5f, false, "bot_atk:0.5", "bot_idle:1");
            bow.TrapBowState = TRAPBOW.BotAtk;
            var arrow = Put<BulletTrapCannon>(bow.gameObject, "Arrow", 0, -1.5f, 0.5f, 3, true);
            arrow.gameObject.SetActive(false);
            var random = Put<ParentBridgeRandomCollapsed>(map, "ParentBridgeRandomCollapsed", -14, -4, 6, 1.5f, true).gameObject;
            for (int i = 0; i < 3; i++) Put<BridgeRandomCollapsed>(random, "BridgeRandomCollapsed", 2 - 2 * i, 0, 1.5f, 1.5f, true, bridge);
            Mobile<TrapMove>(map, "TrapMove", 12, -4, 4, 1, false).AddComponent<SpriteRenderer>();
        }
        else if (index == 1)
        {
            // Shooters, blasts, a bridge that breaks, grass, a tree and a stone.
            var mini = Put<TrapCannonMini>(map, "TrapCannonMini", -12, 0, 1, 1, false, "right_atk:0.5:onatk@0.2", "right_idle:1");
            mini.trapCannonMini = TRAPCANNONMINI.RightAtk;
            mini.bullet = Bullet("BulletTrapCannon");
            var mini2 = Put<TrapCannonMini2>(map, "TrapCannonMini2", 12, 0, 1, 1, false, "hor_atk:0.5:onatk@0.2", "ver_atk:0.5:onatk@0.2");
            mini2.bullet = Bullet("BulletTrapCannon");
            Put<TrapCrossbow>(map, "TrapCrossbow", 0, -10, 0.5f, 0, false, "atk4_2:0.5:onatk@0.2", "atk4_1:0.5:onatk@0.2",
                "atk_all_test:0.5:onatk@0.2").gameObject.AddComponent<TrapCrossBowMn>();
            var barrel = Put<Barrel>(map, "Barrel", -8, -8, 0.5f, 0, false, "idle:1", "hurt:0.3", "break:0.5");
            barrel.tag = "ObjBarrel";
            var crate = Put<TrapExplosion>(map, "TrapExplosion", -9, -9.5f, 1, 1, false, "idle:1", "hurt:0.3", "break:0.5");
            crate.tag = "Explosion";
            crate.gameObject.layer = LayerMask.NameToLayer("Trap");
            var tree = Put<ExplosionTree>(map, "ExplosionTree", 8, -8, 0.5f, 0, false, "idle:1", "hit:0.3", "blow:0.35");
            tree.tag = "Enemy";
            tree.gameObject.layer = LayerMask.NameToLayer("Enemy");
            Put<BridgeCollapsed>(map, "BridgeCollapsed", -12, -4, 1.5f, 1.5f, true, bridge);
            var grass = Put<Grassparent>(map, "Grassparent", 12, -4, 3, 3, true).gameObject;
            Put<Grass>(grass, "Grass", 0, 0, 1, 1, true).gameObject.AddComponent<SpriteRenderer>();
            var stone = Put<Stone>(map, "Stone", -5, -2, 1, 1, false);
            stone.gameObject.AddComponent<SpriteRenderer>();
            stone.gameObject.layer = LayerMask.NameToLayer("Stone");
            var plainTree = Put<Tree>(map, "Tree", 5, -2, 0.5f, 0, false);
            plainTree.tag = "Tree";
            plainTree.gameObject.layer = LayerMask.NameToLayer("Tree");
        }
        else if (index == 2)
        {
            // Ways: a lever's gate, a key's gate, ports, dungeon doors, a switch, a moving bridge and the victory gate.
            var lever = Put<ObjLever>(map, "ObjLever", -10, -1.5f, 1, 1, false, "idle_1:1", "idle_2:1", "1_2:0.5", "2_1:0.5",
                "idle_1_on_loop:1", "idle_2_on_loop:1", "idle_1_off:0.5", "idle_2_off:0.5");
            lever.leverType = LeverType.LockGate;
            lever.Direction = LeverState.Left;
            Gate(lever.gameObject, -4, 1.5f, LOckGateType.VLock, LOckGateType.OpentLeft);
            var keyGate = Gate(map, 14, 0, LOckGateType.VLock, LOckGateType.OpentRight);
            Put<KeyLockGate>(keyGate.gameObject, "Key", -6, 0, 0.5f, 0.5f, true);
            var portIn = Port(map, "PortIn", 0, -8, TELEPORT_TYPE.type_in, true);
            portIn.Code = 1;
            portIn.TargetCode = 2;
            Port(map, "PortOut", 0, -40, TELEPORT_TYPE.type_out, false).Code = 2;
            var portSwitch = Port(map, "PortSwitch", 11, -11, TELEPORT_TYPE.type_in, false);
            portSwitch.Code = 3;
            portSwitch.TargetCode = 2;
            Put<SwitchScript>(map, "SwitchScript", 8, -8, 1, 1, true, "on:0.5", "off:0.5").TargetGateCode = 3;
            for (int i = 0; i < 2; i++)
            {
                var door = Put<TeleportScript>(map, "Dungeon" + (i == 0 ? "In" : "Out"), i == 0 ? -8 : -40, -8, 0.4f, 0.4f, true);
                door.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "door_down" };
                door.type = TELEPORT_TYPE.type_dungeon;
                door.Code = 4 + i;
                door.TargetCode = 5 - i;
            }
            Mobile<Birdge>(map, "Platform", -12, -4, -6, 1.5f, true);
            var victory = Put<Victorygate>(map, "Victorygate", 12, -4, 0.5f, 0, true, "idle:1");
            victory.gameObject.AddComponent<VictoryMn>();
        }
        else if (index == 3)
        {
            // Water down from the start, with a bridge across it.
            var water = Box(Child(map, "Water", 0, -6), 8, 2, true).gameObject;
            water.tag = "Water";
            water.layer = LayerMask.NameToLayer("Waters");
            Put<Birdge>(map, "Bridge", 0, -6, 1.5f, 3, true).gameObject.layer = LayerMask.NameToLayer("Bridge");
        }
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
        // The way up from the first wall to beyond the port is closed at its sides and top, so the walls hold.
        Box(Child(map, "EdgeLeft", -4.25f, 17), 0.5f, 25, false).tag = "Wall";
        Box(Child(map, "EdgeRight", 4.25f, 17), 0.5f, 25, false).tag = "Wall";
        Box(Child(map, "EdgeTop", 0, 29.75f), 9, 0.5f, false).tag = "Wall";
        Objects(map, index);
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
