/*
 * Walks the hero into the objects of the first campaign maps and checks what they do through hp,
 * positions, HUD text and which objects remain. Every test sets the shared static hero, through
 * PlayLevel.Start or StartOnRow, before it reads it. Walk only drags the joystick for a given
 * time, so each route is a chain of timed drags from the map's start, and positions asserted
 * afterward show where walls, gates and carriers left the hero.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Each test starts one of the first campaign maps (no creeps, so its victory port is open) and walks the hero
/// with the joystick to the map's objects (host/MapPrefabs.cs): about 3.8 units a second, less a tenth.</summary>
public class MapObjectTests
{
    const string Attack = "UIGamePlayController/BottomRight/BtnAttack";
    /// <summary>
    /// Reassigned by each test before use, so no value carries over between tests.
    /// </summary>
    static HeroController hero;

    /// <summary>
    /// dx and dy set the stick's direction and seconds how long it is held.
    /// </summary>
    static void Walk(float dx, float dy, float seconds) { GameHost.Drag("UIGamePlayController/BottomLeft/joystick", dx, dy, seconds); }

    /// <summary>Starts the map and walks the hero down to the row 4 below the start, for the objects at its sides.</summary>
    static void StartOnRow(int map)
    {
        hero = PlayLevel.Start(map);
        Walk(0, -100, 1.1f);
    }

    [Theory]
    [InlineData(0, -100, 0, 3.2f, false)] // the spikes
    [InlineData(0, 100, 0, 4, false)] // the cannon's four-way shots
    [InlineData(0, 0, -100, 3, false)] // the sword
    [InlineData(0, -100, -100, 3, false)] // the gas
    [InlineData(0, 100, -100, 3, false)] // the bow's volley
    [InlineData(0, 100, 0, 4, true)] // the moving trap
    [InlineData(1, -100, 0, 4, false)] // the mini cannon
    [InlineData(1, 100, 0, 4, false)] // the two-way mini cannon
    [InlineData(1, 0, -100, 3, false)] // the crossbow
    public void ATrapHurtsTheHeroWalkingIntoIt(int map, float dx, float dy, float seconds, bool onRow)
    {
        // onRow is true only for the moving trap, which is reached from the lower row; the others
        // are walked to from the start.
        if (onRow) StartOnRow(map);
        else hero = PlayLevel.Start(map);
        Walk(dx, dy, seconds);
        // Five seconds let slow or periodic traps fire; hp below 500, the full amount, shows a
        // hit.
        GameHost.Wait(5);
        Assert.True(PlayLevel.HeroHp() < 500);
    }

    [Fact]
    public void AShotBarrelBlowsUpHurtingTheHeroAndSettingOffTheCrateBeside()
    {
        hero = PlayLevel.Start(1);
        // Down-left to the barrel and one shot; three seconds later the barrel and the crate
        // beside it must both be gone and the hero hurt by the blast.
        Walk(-100, -100, 3);
        GameHost.Tap(Attack);
        GameHost.Wait(3);
        Assert.True(PlayLevel.HeroHp() < 500);
        Assert.Empty(Object.FindObjectsOfType<Barrel>());
        Assert.Empty(Object.FindObjectsOfType<TrapExplosion>());
    }

    [Fact]
    public void AnExplosiveTreeBurnsUnderShotsThenBlows()
    {
        hero = PlayLevel.Start(1);
        Walk(100, -100, 3);
        // The tree is found before shooting, since it is gone at the end; four shots must show a
        // burn stage and ten more blow it up.
        var tree = Object.FindObjectOfType<ExplosionTree>();
        for (int i = 0; i < 4; i++) { GameHost.Tap(Attack); GameHost.Wait(1); }
        Assert.True(tree.BurnEffect30.activeSelf || tree.BurnEffect60.activeSelf);
        for (int i = 0; i < 10; i++) { GameHost.Tap(Attack); GameHost.Wait(1); }
        Assert.Null(Object.FindObjectOfType<ExplosionTree>());
    }

    [Fact]
    public void TheFountainHealsTheHeroHurtOnTheWay()
    {
        hero = PlayLevel.Start(0);
        // 3.2 s left crosses the spikes, hurting the hero; 1.6 s more reaches the fountain, and
        // five seconds there restore the full 500.
        Walk(-100, 0, 3.2f);
        GameHost.Wait(3);
        Assert.True(PlayLevel.HeroHp() < 500);
        Walk(-100, 0, 1.6f);
        GameHost.Wait(5);
        Assert.Equal(500, PlayLevel.HeroHp());
    }

    [Fact]
    public void ALockedGateHoldsTheHeroUntilItsLeverOpensIt()
    {
        hero = PlayLevel.Start(2);
        // 4.5 s left must not take the hero past x -13.5, as the gate stops it.
        Walk(-100, 0, 4.5f);
        Assert.True(hero.transform.position.x > -13.5f);
        // Back right 1 s and down half a second reach the lever, a shot pulls it, and 2 s left
        // then passes the gate to below -15.
        Walk(100, 0, 1);
        Walk(0, -100, 0.5f);
        GameHost.Tap(Attack);
        GameHost.Wait(1);
        Walk(-100, 0, 2);
        Assert.True(hero.transform.position.x < -15);
    }

    [Fact]
    public void APickedUpKeyShowsOnTheHudAndOpensItsGate()
    {
        hero = PlayLevel.Start(2);
        // 2.2 s right picks up the key; 2 s on crosses its gate past x 15, and the key leaves the
        // HUD as it is used.
        Walk(100, 0, 2.2f);
        Assert.True(Play.Shows("DoorKeyConten/1"));
        Walk(100, 0, 2);
        Assert.True(hero.transform.position.x > 15);
        Assert.False(Play.Shows("DoorKeyConten/1"));
    }

    [Fact]
    public void ABridgeBreaksOnceTheHeroHasStoodOnItASecond()
    {
        StartOnRow(1);
        Walk(-100, 0, 3.2f);
        // After 3.2 s left the hero stands on the bridge and it still exists; 2 s later it has
        // broken.
        Assert.NotNull(Object.FindObjectOfType<BridgeCollapsed>());
        GameHost.Wait(2);
        Assert.Null(Object.FindObjectOfType<BridgeCollapsed>());
    }

    [Fact]
    public void BridgesOfARandomRowBreakOneAfterAnotherOnceTheHeroStepsOn()
    {
        StartOnRow(0);
        Walk(-100, 0, 3);
        GameHost.Wait(5);
        // Five seconds after the hero steps on, at most one random bridge is left.
        Assert.True(Object.FindObjectsOfType<BridgeRandomCollapsed>().Length < 2);
    }

    [Fact]
    public void AMovingBridgeCarriesTheHero()
    {
        StartOnRow(2);
        Walk(-100, 0, 3.2f);
        // The hero stands still on the bridge, so reaching x below -16 within 10 s means the
        // bridge carried it.
        Assert.True(EngineLoop.RunUntil(() => hero.transform.position.x < -16, 10));
    }

    [Fact]
    public void APortCarriesTheHeroToItsPair()
    {
        hero = PlayLevel.Start(2);
        Walk(0, -100, 2.1f);
        GameHost.Wait(1);
        // The hero's reported position must be the pair port's place.
        Assert.True(Play.Shows("Ashe(Clone) at (-0.7, -40.0)"));
    }

    [Fact]
    public void ADungeonDoorTakesTheHeroInAndItsPairOut()
    {
        hero = PlayLevel.Start(2);
        Walk(-100, -100, 3);
        // x below -40 and inDungeon show the hero inside; the short walk up, right and down-left
        // takes it through the pair door out to x above -20.
        Assert.True(hero.transform.position.x < -40);
        Assert.True(TeleportScript.inDungeon);
        Walk(0, 100, 0.5f);
        Walk(100, 0, 0.5f);
        Walk(-100, -100, 1);
        Assert.True(hero.transform.position.x > -20);
    }

    [Fact]
    public void ASwitchOpensItsPort()
    {
        hero = PlayLevel.Start(2);
        // Shooting the switch opens the port, and walking on 1.1 s reaches it; the hero comes out
        // at the same pair place as in APortCarriesTheHeroToItsPair.
        Walk(100, -100, 3);
        GameHost.Tap(Attack);
        GameHost.Wait(1);
        Walk(100, -100, 1.1f);
        GameHost.Wait(1);
        Assert.True(Play.Shows("Ashe(Clone) at (-0.7, -40.0)"));
    }

    [Fact]
    public void TheVictoryGateOfAMapWithEveryCampPassedEndsTheLevelInVictory()
    {
        StartOnRow(2);
        Walk(100, 0, 3.2f);
        // With no creeps, walking right into the victory gate must set the state to victory within
        // 5 s.
        Assert.True(EngineLoop.RunUntil(() => GamePlayController.Instance.gameState == GAME_STATE.gameVictory, 5));
    }

    [Fact]
    public void GrassGoesSeeThroughAroundTheHero()
    {
        StartOnRow(1);
        Walk(100, 0, 3.2f);
        // Half alpha on the grass sprite shows it turned see-through while the hero is in it.
        Assert.Equal(0.5f, Object.FindObjectOfType<Grass>().GetComponent<SpriteRenderer>().color.a);
    }

    [Fact]
    public void TheBossWallsHoldTheHeroUntilTheBossDiesAndItsDropIsPickedUpAndCountedAtTheVictory()
    {
        // A returning player whose hero in use hits hard enough to bring the dragon down in a few shots.
        hero = PlayLevel.Start(9, PlayLevel.Hero("Ashe", new { MinDmg = 1000, MaxDmg = 1000 }), "Boss1");
        Walk(0, 100, 5.5f);
        GameHost.Wait(3);
        Walk(100, 0, 0.6f);
        Walk(0, 100, 3);
        // y held below 24.5 shows the boss walls closed while the boss lives.
        Assert.True(hero.transform.position.y < 24.5f);
        Walk(-100, 0, 0.6f);
        Walk(0, -100, 0.3f);
        // Five shots of 1000 must bring the boss's HUD hp to 0.
        for (int i = 0; i < 5; i++) { GameHost.Tap(Attack); GameHost.Wait(1); }
        Assert.True(Play.Shows("txtBossHP = 0/"));
        // Down 1.5 s to pick up the drop, then up 3 s out through the opened walls; after the
        // level-up dialog the victory screen must count the 10 gold.
        Walk(0, -100, 1.5f);
        Walk(0, 100, 3);
        GameHost.Wait(5);
        GameHost.Tap("UIGamePlayController/UIEndGame/UILevelUp/btnLevelUpOk");
        GameHost.Wait(5);
        Assert.True(Play.Shows("txtVictoryGold = 10"));
    }

    [Fact]
    public void AHealthDropHealsTheHeroAndGoesOnceWalkedInto()
    {
        hero = PlayLevel.Start(0);
        Walk(-100, 0, 3.2f);
        GameHost.Wait(3);
        int hurt = PlayLevel.HeroHp();
        // GameObject.Find only returns active objects, so the drop is fetched before the hero
        // takes it and it is deactivated.
        var drop = GameObject.Find("HealthDrop");
        Walk(-100, 0, 0.8f);
        Assert.True(PlayLevel.HeroHp() > hurt);
        Assert.False(drop.activeSelf);
    }

    [Fact]
    public void TheCannonComesToItsFourWayAttackAmongItsPatterns()
    {
        hero = PlayLevel.Start(0);
        Walk(100, 0, 1.5f);
        var cannon = Object.FindObjectOfType<TrapCannon>().GetComponent<Spine.Unity.SkeletonAnimation>();
        // Within 30 s of the cannon's patterns it must play atk_all, its four-way shot.
        Assert.True(EngineLoop.RunUntil(() => cannon.AnimationName == "atk_all", 30));
    }

    [Fact]
    public void TheRandomBridgeUnderTheHeroBreaksLastThoughTheHeroStepsOffTheRowAndBack()
    {
        StartOnRow(0);
        Walk(-100, 0, 3);
        GameHost.Wait(0.5f);
        Walk(100, 0, 0.5f);
        Walk(-100, 0, 0.5f);
        // The bridge at x -12 is under the hero after it steps off and back; it must still break
        // last, ending as the only one left.
        var under = Object.FindObjectsOfType<BridgeRandomCollapsed>().First(b => b.transform.position.x == -12);
        Assert.True(EngineLoop.RunUntil(() => under.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName == "break", 10));
        Assert.Single(Object.FindObjectsOfType<BridgeRandomCollapsed>());
    }
}
