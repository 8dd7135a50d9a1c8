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
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(GameHost.Find("UIGamePlayController/UIWarning" + boss + "(Clone)"));
        Assert.All(Walls(), w => Assert.True(w.GetComponent<BoxCollider2D>().enabled));
        GameHost.Wait(2);
        var b = Object.FindObjectOfType<BossController>();
        Assert.Equal(boss + "(Clone)", b.name);
        float max = b.hp;
        Assert.True(Play.Shows("txtBossHP = " + max + "/" + max));
        GameHost.Drag(PlayLevel.Joystick, 0, 100, 1);
        Assert.True(EngineLoop.RunUntil(() => hero.OnGetPercentCurrentHP() < 1, 30));
        Assert.True(PlayLevel.Fight(() => b.hp < max));
        GameHost.Wait(1.5f);
        Assert.False(Play.Shows("PlayerHp = 500/500"));
        Assert.True(Play.Shows("txtBossHP = " + (int)b.hp + "/" + max) && b.hp < max);
        Assert.True(PlayLevel.Fight(() => b.hp == 0));
        Assert.True(EngineLoop.RunUntil(() => Walls().All(w => !w.GetComponent<BoxCollider2D>().enabled), 10));
        Assert.NotEmpty(Object.FindObjectsOfType<Item>());
    }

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
        EnterBossCamp(43, "Boss3", null);
        GameHost.Wait(2);
        var anubis = Object.FindObjectOfType<BossAnubis>();
        GameHost.Drag(PlayLevel.Joystick, 0, 100, 1);
        Assert.True(EngineLoop.RunUntil(() => UIGamePlayController.Instance.DialogReborn.activeSelf, 120));
        float hp = anubis.hp;
        // The defeated hero shoots nothing, so no control reaches a hit now: it is dealt as a shot would deal it.
        anubis.Onhit(500);
        Assert.Equal(hp, anubis.hp);
        GameHost.Tap("UIGamePlayController/DialogReborn/btnDiamon");
        GameHost.Wait(1.5f);
        hp = anubis.hp;
        Assert.True(PlayLevel.Fight(() => anubis.hp < hp, 5));
    }
}
