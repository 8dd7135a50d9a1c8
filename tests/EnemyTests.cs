/*
 * Fights the creeps of map 0's camp with chosen enemy types and checks their waves, attacks, hits,
 * deaths and movement. EnterCamp starts the map with the given types, optionally changing the
 * server's data, and drags the hero up into the camp; Creeps lists each EnemyController found.
 * HurtMidSwing compares each creep's animation between checks to find one hurt in the middle of an
 * attack.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class EnemyTests
{
    static EnemyController[] Creeps() { return Object.FindObjectsOfType<EnemyController>(); }

    /// <summary>
    /// This overload passes no change, so the types alone set up the camp.
    /// </summary>
    static HeroController EnterCamp(params string[] enemies) { return EnterCamp(null, enemies); }

    /// <summary>Starts map 0 with these creep types, the server's data changed by `change`, and walks the hero up into its camp.</summary>
    static HeroController EnterCamp(Action<JObject> change, params string[] enemies)
    {
        var hero = PlayLevel.Start(0, change, enemies);
        GameHost.Drag(PlayLevel.Joystick, 0, 100, 2);
        GameHost.Wait(1);
        return hero;
    }

    [Fact]
    public void WalkingIntoTheCampClosesItsWallsAndBringsItsFirstWave()
    {
        EnterCamp("Goblin", "Kobold");
        // With Goblin and Kobold the first wave is two Goblins, and the counter starts at 0 of 2.
        Assert.Equal(2, Creeps().Length);
        Assert.All(Creeps(), c => Assert.Equal("Goblin(Clone)", c.name));
        Assert.True(Play.Shows("txtNumberEnemy = 0 / 2"));
        // Entering closes the walls with barrier ID 1.
        Assert.All(BarrierScript.GetListBarrierByID(1), w => Assert.True(w.GetComponent<BoxCollider2D>().enabled));
    }

    [Fact]
    public void RangedCreepsShootTheStillHero()
    {
        EnterCamp("Wizard");
        // A still hero loses HP to a Wizard's shots within 10 seconds, falling below 500.
        GameHost.Wait(10);
        Assert.True(PlayLevel.HeroHp() < 500);
    }

    [Fact]
    public void MeleeCreepsSwingAtTheStillHeroUntilItDies()
    {
        // With 100 HP the Kobold's swings must bring the game to gameOver within a limit of 30.
        EnterCamp(PlayLevel.Hero("Ashe", new { HP = 100 }), "Kobold");
        GameHost.Wait(10);
        Assert.True(PlayLevel.HeroHp() < 100);
        Assert.True(EngineLoop.RunUntil(() => GamePlayController.Instance.gameState == GAME_STATE.gameOver, 30));
    }

    [Fact]
    public void AHitCreepShowsItsLostHpAndHpBarAndDeadLeavesASoulThatGivesExp()
    {
        EnterCamp("Goblin");
        var creep = Creeps()[0];
        // The first hit shows the creep's HP bar and a LostHpDisplay.
        Assert.True(PlayLevel.Fight(() => creep.OnGetPercentHp() < 1));
        Assert.True(creep.ehb.bar.activeSelf);
        Assert.NotEmpty(Object.FindObjectsOfType<LostHpDisplay>());
        Assert.True(PlayLevel.Fight(() => GamePlayController.Instance.exp > 0));
        // By the time exp arrives either one or both Goblins may be dead, so 1 / 2 and 2 / 2 both
        // pass.
        Assert.True(Play.Shows("txtNumberEnemy = 1 / 2") || Play.Shows("txtNumberEnemy = 2 / 2"));
    }

    [Fact]
    public void AClearedWaveCountsDownToTheNextAndTheLastOpensTheWallsAndTheVictoryPort()
    {
        EnterCamp("Goblin", "Kobold");
        // Clearing the Goblins shows the countdown, a Kobold then appears, and all camps then
        // pass.
        Assert.True(PlayLevel.Fight(() => Play.Shows("Next Wave is coming in")));
        Assert.True(PlayLevel.Fight(() => Creeps().Any(c => c.name == "Kobold(Clone)")));
        Assert.True(PlayLevel.Fight(() => EnemyCamp.IsAllCampPassed()));
        Assert.All(BarrierScript.GetListBarrierByID(1), w => Assert.False(w.GetComponent<BoxCollider2D>().enabled));
        GameHost.Wait(1.5f);
        // Within 1.5 the counters leave the screen and the victory teleport activates; walking 6
        // seconds up reaches it and wins.
        Assert.False(Play.Shows("txtNumberEnemy") || Play.Shows("Next Wave is coming in"));
        Assert.True(TeleportScript.AllPort.Single(p => p.type == TELEPORT_TYPE.type_victory).Active);
        GameHost.Drag(PlayLevel.Joystick, 0, 100, 6);
        Assert.Equal(GAME_STATE.gameVictory, GamePlayController.Instance.gameState);
    }

    [Fact]
    public void AStunnedCreepStandsStillForTheTimeThenMovesOn()
    {
        // Ashe's skill 3 stuns the creeps it hits for its Duration, here 2 seconds; with no Agi it hurts too little to kill.
        var hero = EnterCamp(data =>
        {
            // Index 2 is the third skill, the one BtnSkill3 casts.
            PlayLevel.Hero("Ashe", new { Agi = 0 })(data);
            ((JObject)data["GET_ALL_HEROES_OF_PLAYER"]["detailUsingHero"]["skill"][2]).Merge(JObject.FromObject(new { Duration = 2, SkillDamage = 1 }));
        }, "Kobold");
        GameHost.Wait(2);
        var creep = Creeps()[0];
        var aim = (creep.transform.position - hero.transform.position).normalized * 100;
        // The drag aims the skill toward the creep; the hit must land within 2.
        GameHost.Drag("UIGamePlayController/BottomRight/BtnSkill3", aim.x, aim.y, 0.3f);
        Assert.True(EngineLoop.RunUntil(() => creep.OnGetPercentHp() < 1, 2));
        GameHost.Wait(0.2f);
        // The position is sampled 0.2 after the hit and must hold for 1.5 more, 1.7 in all and
        // inside the 2-second stun, then change within 3 more.
        var at = creep.transform.position;
        GameHost.Wait(1.5f);
        Assert.Equal(at, creep.transform.position);
        GameHost.Wait(3);
        Assert.NotEqual(at, creep.transform.position);
    }

    [Fact]
    public void AWarTrollRegainsHpAfterAHitAndADeadCreepTakesNoMoreHits()
    {
        EnterCamp("WarTroll");
        var troll = Creeps()[0];
        Assert.True(PlayLevel.Fight(() => troll.OnGetPercentHp() < 1));
        float hurt = troll.OnGetPercentHp();
        GameHost.Wait(2);
        // The troll's share of hp rises within 2 seconds of a hit.
        Assert.True(troll.OnGetPercentHp() > hurt);
        // Its regain, a hit of less than nothing each frame, does not bring it back once it is dead.
        Assert.True(PlayLevel.Fight(() => troll.OnGetPercentHp() == 0));
        GameHost.Wait(0.3f);
        // After 0.3 more its share stays at 0.
        Assert.Equal(0, troll.OnGetPercentHp());
    }

    static string Anim(EnemyController c) { return c.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName; }

    /// <summary>Shoots, the creeps hitting back, until one of them is hurt in the midst of the animation `swing`; returns it.</summary>
    static EnemyController HurtMidSwing(string swing)
    {
        EnemyController hurt = null;
        // `last` holds each creep's previous animation; a creep whose previous name is found in
        // `swing` and whose current one is "hurt" was hurt mid-swing. A creep first seen during
        // the fight only gets its entry on that check.
        var last = Creeps().ToDictionary(c => c, Anim);
        Assert.True(PlayLevel.Fight(() =>
        {
            foreach (var c in Creeps())
            {
                if (last.TryGetValue(c, out var was) && swing.Contains(was) && Anim(c) == "hurt") hurt = c;
                last[c] = Anim(c);
            }
            return hurt != null;
        }));
        return hurt;
    }

    [Fact]
    public void ATreantHurtMidSwingSwingsAgain()
    {
        // HP 100000 and damage 1 keep both sides alive through many hits; the treant hurt mid-atk
        // must reach atk again within 15.
        EnterCamp(PlayLevel.Hero("Ashe", new { HP = 100000, MinDmg = 1, MaxDmg = 1 }), "Treant");
        var treant = HurtMidSwing("atk");
        Assert.True(EngineLoop.RunUntil(() => Anim(treant) == "atk", 15));
    }

    [Fact]
    public void AHellbearsHurtMidChargeSheathesItsSwordAndWindsUpAgain()
    {
        EnterCamp(PlayLevel.Hero("Ashe", new { HP = 100000, MinDmg = 1, MaxDmg = 1 }), "Hellbears");
        // "skill_pre skill_on" matches either name, so a hurt during the wind-up or the charge
        // counts.
        var bear = HurtMidSwing("skill_pre skill_on");
        Assert.True(EngineLoop.RunUntil(() => bear.EnemyState == ENEMY_STATE.FindPlayer, 2));
        // Within 2 it returns to FindPlayer with its Sword hidden.
        Assert.False(bear.transform.Find("Sword").gameObject.activeSelf);
        // Its next charge winds up again.
        Assert.True(EngineLoop.RunUntil(() => Anim(bear) == "skill_pre" || Anim(bear) == "atk", 15));
        // Of skill_pre and atk, the first seen must be skill_pre.
        Assert.Equal("skill_pre", Anim(bear));
    }

    [Fact]
    public void CreepsLeaveAHeroOutsideTheirSeekZoneAlone()
    {
        // Their seek zone, here 1 unit, holds the camp's bounds and at times each other, but not the hero.
        EnterCamp(data => data["GET_ALL_DATA_ENEMY"]["enemies"].First(e => (string)e["type"] == "Goblin")["enemyParameters"][0]["seekRange"] = 1, "Goblin");
        var hero = GamePlayController.Instance.CurrentHero;
        // For 5 seconds no creep may be in FindPlayer while more than 2 units from the hero.
        Assert.False(EngineLoop.RunUntil(() => Creeps().Any(c => c.EnemyState == ENEMY_STATE.FindPlayer
            && Vector3.Distance(c.transform.position, hero.transform.position) > 2), 5));
    }
}
