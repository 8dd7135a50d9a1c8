/*
 * Fights the three campaign bosses, checking their camps, skills, hits and deaths. EnterBossCamp
 * starts a boss map and drags the hero up into the camp, after which each test waits out the
 * warning before reading the boss. Walls reads the barriers with ID 2, whose colliders are enabled
 * while the boss lives and disabled after it dies. Maps 9, 24 and 43 hold Boss1, Boss2 and Boss3;
 * the dragon tests use map 9 and the Anubis tests map 43.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class BossTests
{
    static List<BarrierScript> Walls() { return BarrierScript.GetListBarrierByID(2); }

    /// <summary>Starts the boss map, the server's data changed by `change`, and walks the hero up into the boss camp, where
    /// the warning stops the time.</summary>
    static HeroController EnterBossCamp(int map, string boss, Action<Newtonsoft.Json.Linq.JObject> change)
    {
        // PlayLevel.Start takes the boss name where the creep tests pass enemy types; the 5-second
        // drag straight up reaches the camp.
        var hero = PlayLevel.Start(map, change, boss);
        GameHost.Drag(PlayLevel.Joystick, 0, 100, 5);
        return hero;
    }

    [Theory]
    [InlineData(9, "Boss1")]
    [InlineData(24, "Boss2")]
    [InlineData(43, "Boss3")]
    public void TheBossCampWarnsBringsTheBossThatFightsAndItsDeathOpensTheWallsAndDrops(int map, string boss)
    {
        var hero = EnterBossCamp(map, boss, PlayLevel.Hits(2000));
        // A timeScale of 0 shows the warning has stopped time, and the warning's UI clone is named
        // after the boss.
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(GameHost.Find("UIGamePlayController/UIWarning" + boss + "(Clone)"));
        Assert.All(Walls(), w => Assert.True(w.GetComponent<BoxCollider2D>().enabled));
        GameHost.Wait(2);
        var b = Object.FindObjectOfType<BossController>();
        // Two seconds later the boss is in play as its prefab's clone with a full bar: with hp
        // 5000 the text reads "txtBossHP = 5000/5000".
        Assert.Equal(boss + "(Clone)", b.name);
        float max = b.hp;
        Assert.True(Play.Shows("txtBossHP = " + max + "/" + max));
        GameHost.Drag(PlayLevel.Joystick, 0, 100, 1);
        // The hero walks up until the boss has hurt it, then fights until the boss is hit; the
        // text must then show the boss's hp cut to an int over its max, and the hero's bar must no
        // longer read full.
        Assert.True(EngineLoop.RunUntil(() => hero.OnGetPercentCurrentHP() < 1, 30));
        Assert.True(PlayLevel.Fight(() => b.hp < max));
        GameHost.Wait(1.5f);
        Assert.False(Play.Shows("PlayerHp = 500/500"));
        Assert.True(Play.Shows("txtBossHP = " + (int)b.hp + "/" + max) && b.hp < max);
        Assert.True(PlayLevel.Fight(() => b.hp == 0));
        // Once the boss's hp reaches 0 the walls must open within a limit of 10, and items must
        // have dropped.
        Assert.True(EngineLoop.RunUntil(() => Walls().All(w => !w.GetComponent<BoxCollider2D>().enabled), 10));
        Assert.NotEmpty(Object.FindObjectsOfType<Item>());
    }

    /// <summary>
    /// Each call starts the map again, fights the dragon down to hpShare of its max, then samples
    /// its animation 400 times at 0.05 intervals, 20 seconds in all, collecting each name seen.
    /// </summary>
    static HashSet<string> DragonAnimations(float hpShare)
    {
        EnterBossCamp(9, "Boss1", PlayLevel.Hits(700));
        GameHost.Wait(2);
        var dragon = Object.FindObjectOfType<BossDragon>();
        float max = dragon.hp;
        Assert.True(PlayLevel.Fight(() => dragon.hp <= max * hpShare));
        var states = new HashSet<string>();
        for (int i = 0; i < 400; i++)
        {
            GameHost.Wait(0.05f);
            states.Add(dragon.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName);
        }
        return states;
    }

    [Fact]
    public void TheDragonFliesToItsEightWayShotAtFullHpAndFlapsItsWingsAtLowHp()
    {
        // With a share of 1 the fight's condition already holds, so the full-hp set comes from an
        // unhurt dragon; at 0.3 the set must hold skill4_on and skill3_l and never skill1.
        var full = DragonAnimations(1);
        Assert.Contains("skill1", full);
        Assert.DoesNotContain("skill3_l", full);
        var low = DragonAnimations(0.3f);
        Assert.Contains("skill4_on", low);
        Assert.Contains("skill3_l", low);
        Assert.DoesNotContain("skill1", low);
    }

    [Fact]
    public void ABossTakesNoHitsWhileTheHeroLiesDefeatedAndAgainOnceItIsRevived()
    {
        // With no change to the data, the hero walks into Anubis and is left until the reborn
        // dialog opens, within a limit of 120.
        EnterBossCamp(43, "Boss3", null);
        GameHost.Wait(2);
        var anubis = Object.FindObjectOfType<BossAnubis>();
        GameHost.Drag(PlayLevel.Joystick, 0, 100, 1);
        Assert.True(EngineLoop.RunUntil(() => UIGamePlayController.Instance.DialogReborn.activeSelf, 120));
        float hp = anubis.hp;
        // The defeated hero shoots nothing, so no control reaches a hit now: it is dealt as a shot would deal it.
        anubis.Onhit(500);
        Assert.Equal(hp, anubis.hp);
        // Reviving with diamonds and waiting 1.5 must let hits land again within 5.
        GameHost.Tap("UIGamePlayController/DialogReborn/btnDiamon");
        GameHost.Wait(1.5f);
        hp = anubis.hp;
        Assert.True(PlayLevel.Fight(() => anubis.hp < hp, 5));
    }

    [Fact]
    public void AnubisKeepsCastingAtLowHpAndStrikesTheHerosPlaceWithSkill5()
    {
        // The hero keeps beside Anubis and shoots until its skill 5 strikes, then stands while it shoots on from afar.
        var hero = EnterBossCamp(43, "Boss3", PlayLevel.Hero("Ashe", new { HP = 100000, MinDmg = 600, MaxDmg = 600 }));
        GameHost.Wait(2);
        var anubis = Object.FindObjectOfType<BossAnubis>();
        // Each 0.2 step closes in when farther than 1.5 and shoots otherwise, stopping once a
        // Skill5Bullet shows or after 30.
        for (float t = 0; t < 30 && PlayLevel.Shown("Skill5Bullet").Count == 0; t += 0.2f)
        {
            var way = (anubis.transform.position - hero.transform.position).normalized * 100;
            if (Vector3.Distance(anubis.transform.position, hero.transform.position) > 1.5f) GameHost.Drag(PlayLevel.Joystick, way.x, way.y, 0.2f);
            else { GameHost.Tap(PlayLevel.Attack); GameHost.Wait(0.2f); }
        }
        var strike = PlayLevel.Shown("Skill5Bullet").Single();
        // The strike must land within 2 units of the hero.
        Assert.True(Vector3.Distance(strike.position, hero.transform.position) < 2);
        // Its skill 4, cast again while the last one still stands on its track, shoots each time.
        int volleys = 0, shots = 0;
        // Over 300 steps of 0.05, 15 seconds in all, a rise of at least 5 BulletWizard objects
        // since the previous step counts as a volley: going from 2 to 7 counts, from 2 to 6 does
        // not; at least 3 volleys are needed.
        for (int i = 0; i < 300; i++)
        {
            GameHost.Wait(0.05f);
            int now = Object.FindObjectsOfType<BulletWizard>().Length;
            if (now >= shots + 5) volleys++;
            shots = now;
        }
        Assert.True(volleys >= 3);
    }

    [Fact]
    public void AnubisKilledBetweenItsSkill3CastsStaysDeadAndOpensTheWalls()
    {
        // Damage of 9000 a hit lets the hero kill Anubis within the short window between casts.
        var hero = EnterBossCamp(43, "Boss3", PlayLevel.Hero("Ashe", new { HP = 100000, MinDmg = 9000, MaxDmg = 9000 }));
        GameHost.Wait(2);
        var anubis = Object.FindObjectOfType<BossAnubis>();
        Assert.True(EngineLoop.RunUntil(() => anubis.statePresent == BOSS_STATE.SKILL3, 60));
        // The hero walks up to it as it casts and shoots it down in the wait before its next cast.
        while (Vector3.Distance(anubis.transform.position, hero.transform.position) > 2)
        {
            var way = (anubis.transform.position - hero.transform.position).normalized * 100;
            GameHost.Drag(PlayLevel.Joystick, way.x, way.y, 0.2f);
        }
        var before = anubis.statePresent;
        // `before` takes the state at every check while hp is above 0, so when the fight ends it
        // holds the last state Anubis had alive, which must be PATROL.
        Assert.True(PlayLevel.Fight(() => { if (anubis.hp > 0) before = anubis.statePresent; return anubis.hp == 0; }, 5));
        Assert.Equal(BOSS_STATE.PATROL, before);
        // Four seconds on, the die animation must still play and the walls be open.
        GameHost.Wait(4);
        Assert.Equal("die", anubis.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName);
        Assert.True(Walls().All(w => !w.GetComponent<BoxCollider2D>().enabled));
    }

    [Fact]
    public void TheDragonsShotTakesTheDamageOfItsSkill()
    {
        // With no defence the first shot, the dragon's normal attack, takes its skill's 30 hp.
        var hero = EnterBossCamp(9, "Boss1", PlayLevel.Hero("Ashe", new { Def = 0, DefRegen = 0 }));
        GameHost.Wait(2);
        GameHost.Drag(PlayLevel.Joystick, 0, 100, 1);
        Assert.True(EngineLoop.RunUntil(() => hero.OnGetPercentCurrentHP() < 1, 30));
        // The hero's 500 HP less the skill's 30 leaves 470.
        Assert.Equal(470, PlayLevel.HeroHp());
    }
}
