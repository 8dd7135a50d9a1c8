using System;
using Spine.Unity;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static MapPrefabs;

/// <summary>Each test starts a level on a map without creeps, puts a small map of objects beside the hero and walks it in.</summary>
public class MapObjectTests
{
    static HeroController hero;

    static int HeroHp() { return int.Parse(Array.Find(GameHost.Screen().ToArray(), l => l.Contains("PlayerHp")).Split('=')[1].Split('/')[0]); }

    /// <summary>Starts the level, builds the objects (children of a map prefab) and places the map in the level.</summary>
    static GameObject Build(Action<GameObject> objects)
    {
        hero = PlayLevel.Start(0);
        var map = EngineLoop.NewPrefab("TestMap");
        objects(map);
        var level = Object.Instantiate(map);
        GameHost.Wait(0.1f);
        return level;
    }

    static void Walk(float x, float y)
    {
        hero.transform.position = new Vector3(x, y, 0);
        GameHost.Wait(0.1f);
    }

    static GameObject Gate(GameObject map, float x, float y)
    {
        var gate = Child(map, "Gate", x, y, typeof(MeshRenderer));
        Skin(gate, "h_idle_off:1", "h_open_up:0.5");
        Box(gate, 1.5f, 1.5f, true);
        Box(Child(gate, "HLock", 0, 0), 1, 1, false);
        Box(Child(gate, "VLock", 0, 0), 1, 1, false);
        var lockGate = gate.AddComponent<LockGate>();
        lockGate.LockDirection = LOckGateType.HLock;
        lockGate.OpentDirection = LOckGateType.OpentUp;
        return gate;
    }

    static bool Opened(GameObject map)
    {
        return !map.GetComponentInChildren<LockGate>().transform.GetChild(0).gameObject.activeSelf;
    }

    [Fact]
    public void ASpikeTrapHurtsTheHeroStandingOnIt()
    {
        Build(map =>
        {
            var spike = Child(map, "Spike", 5, 0, typeof(MeshRenderer));
            Skin(spike, "animation:1:on@0.3,off@0.8");
            Box(spike, 1, 1, true);
            spike.AddComponent<TrapSpike>();
        });
        Walk(5, 0);
        GameHost.Wait(3);
        Assert.True(HeroHp() <= 480);
    }

    [Fact]
    public void AMiniCannonInSightShootsTheHeroOnItsPattern()
    {
        Build(m =>
        {
            var cannon = Child(m, "Cannon", -3, 3, typeof(MeshRenderer));
            Skin(cannon, "up_atk:0.5:onatk@0.2");
            Box(cannon, 0.5f, 0.5f, false);
            var trap = cannon.AddComponent<TrapCannonMini>();
            trap.trapCannonMini = TRAPCANNONMINI.UpAtk;
            trap.bullet = EnemyPrefabs.Bullet("Ball", typeof(BulletTrapCannon));
        });
        Walk(-3, 5);
        GameHost.Wait(5);
        Assert.True(HeroHp() < 500);
    }

    [Fact]
    public void AHitBarrelBreaksAndItsBlastHurtsTheHeroNearby()
    {
        Build(m =>
        {
            var barrel = Child(m, "Barrel", 0, -5, typeof(MeshRenderer));
            barrel.tag = "ObjBarrel";
            Skin(barrel, "idle:1", "hurt:0.3", "break:0.5");
            barrel.AddComponent<CircleCollider2D>().radius = 0.5f;
            barrel.AddComponent<Barrel>();
        });
        Walk(1.5f, -5);
        GameHost.Call("Barrel.ExplosionAniamtion", "Hurt");
        GameHost.Wait(2);
        Assert.True(HeroHp() < 500);
        Assert.Empty(Object.FindObjectsOfType<Barrel>());
    }

    [Fact]
    public void ACollapsingBridgeBreaksOnceAfterItsDelay()
    {
        var map = Build(m =>
        {
            var bridge = Child(m, "Bridge", 6, 0);
            Skin(bridge, "idle:1", "break:0.5");
            Box(bridge, 1.5f, 1.5f, true);
            bridge.AddComponent<BridgeCollapsed>();
        });
        var bridge = map.transform.Find("Bridge").gameObject;
        Walk(6, 0);
        GameHost.Wait(0.7f);
        Assert.True(bridge.GetComponent<BoxCollider2D>().enabled);
        GameHost.Wait(0.5f);
        Assert.False(bridge.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal("break", bridge.GetComponent<SkeletonAnimation>().AnimationName);
        GameHost.Wait(0.6f);
        Assert.False(bridge.activeSelf);
    }

    [Fact]
    public void AMovingBridgeCarriesTheHeroAlong()
    {
        Build(m =>
        {
            var mobile = Child(m, "Mobile", 5, 0);
            Child(mobile, "Begin", 0, 0);
            Child(mobile, "End", 6, 0);
            var platform = Child(mobile, "Platform", 0, 0);
            Box(platform, 1.5f, 1.5f, true);
            platform.AddComponent<Birdge>();
            mobile.AddComponent<MobileBridge>();
        });
        Walk(5, 0);
        GameHost.Wait(1.5f);
        Assert.True(hero.transform.position.x > 6.5f);
    }

    [Fact]
    public void ALeverOpensItsGateWhenTheHeroAttacksOnIt()
    {
        var map = Build(m =>
        {
            var lever = Child(m, "Lever", -5, 0);
            Skin(lever, "idle_1:1", "idle_2:1");
            Box(lever, 1, 1, false);
            Gate(lever, 0, 3);
            var objLever = lever.AddComponent<ObjLever>();
            objLever.leverType = LeverType.LockGate;
            objLever.Direction = LeverState.Left;
        });
        Walk(-5, 0);
        Assert.False(Opened(map));
        GameHost.Call("AsheController.OnAttack");
        GameHost.Wait(2);
        Assert.True(Opened(map));
    }

    [Fact]
    public void APickedUpKeyShowsOnTheHudAndOpensItsGate()
    {
        var map = Build(m =>
        {
            var gate = Gate(m, -5, 5);
            var key = Child(gate, "Key", 3, 0);
            Box(key, 0.5f, 0.5f, true);
            key.AddComponent<KeyLockGate>();
        });
        GameHost.Wait(0.5f);
        int pair = map.GetComponentInChildren<LockGate>().KeyPairID;
        Walk(-5, 5);
        Assert.False(Opened(map));
        Walk(-2, 5);
        Assert.NotNull(UIGamePlayController.Instance.DoorKeyConten.Find(pair.ToString()));
        Assert.False(Opened(map));
        Walk(-5, 5);
        Assert.True(Opened(map));
        Assert.Null(UIGamePlayController.Instance.DoorKeyConten.Find(pair.ToString()));
    }

    [Fact]
    public void TheFountainHealsTheHero()
    {
        Build(m =>
        {
            var fountain = Child(m, "Fountain", 0, 5);
            Skin(fountain, "idle:1", "idle_on:0.5", "idle_on_loop:1", "de_active:0.5", "active:0.5");
            Box(fountain, 1.5f, 1.5f, true);
            fountain.AddComponent<Fountain>().CoolDownDefault = 10;
        });
        hero.OnHitIntoHP(-200);
        Walk(0, 5);
        GameHost.Wait(3);
        Assert.Equal(500, HeroHp());
    }

    [Fact]
    public void ATeleportMovesTheHeroToItsPair()
    {
        Build(m =>
        {
            var into = Port(m, "PortIn", 5, 5, TELEPORT_TYPE.type_in, true);
            into.Code = 1;
            into.TargetCode = 2;
            Port(m, "PortOut", 30, 5, TELEPORT_TYPE.type_out, false).Code = 2;
        });
        GameHost.Wait(1);
        Walk(5, 5);
        GameHost.Wait(1);
        Assert.True(Vector3.Distance(hero.transform.position, new Vector3(30, 5, 0)) < 1);
    }

    static void Door(GameObject map, string name, float x, int code, int target)
    {
        var door = Child(map, name, x, -5);
        door.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "door_down" };
        Box(door, 0.4f, 0.4f, true);
        var port = door.AddComponent<TeleportScript>();
        port.type = TELEPORT_TYPE.type_dungeon;
        port.Code = code;
        port.TargetCode = target;
    }

    [Fact]
    public void ADungeonDoorTakesTheHeroInAndItsPairOut()
    {
        Build(m =>
        {
            Door(m, "DoorIn", 5, 1, 2);
            Door(m, "DoorOut", 40, 2, 1);
        });
        Walk(5, -5);
        Assert.Equal(new Vector3(39.3f, -5, 0), hero.transform.position);
        Assert.True(TeleportScript.inDungeon);
        Walk(40, -5);
        Assert.Equal(new Vector3(4.3f, -5, 0), hero.transform.position);
        TeleportScript.inDungeon = false;
    }

    [Fact]
    public void TheVictoryGateOfAMapWithEveryCampPassedEndsTheLevelInVictory()
    {
        Build(m =>
        {
            var gate = Child(m, "VictoryGate", -5, -5);
            gate.AddComponent<CircleCollider2D>().isTrigger = true;
            gate.AddComponent<Victorygate>();
        });
        Walk(-5, -5);
        Assert.True(EngineLoop.RunUntil(() => GamePlayController.Instance.gameState == GAME_STATE.gameVictory, 5));
    }
}
