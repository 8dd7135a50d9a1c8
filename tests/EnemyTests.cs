using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class EnemyTests
{
    static EnemyController[] Creeps() { return Object.FindObjectsOfType<EnemyController>(); }

    /// <summary>Starts map 0 with these creep types and walks the hero into its camp.</summary>
    static HeroController EnterCamp(params string[] enemies)
    {
        var hero = PlayLevel.Start(0, enemies);
        hero.transform.position = new Vector3(0, 8, 0);
        GameHost.Wait(1);
        return hero;
    }

    /// <summary>The hero attacks once a second until the condition holds.</summary>
    static bool FightUntil(Func<bool> done, int seconds = 60)
    {
        for (int i = 0; i < seconds && !done(); i++)
        {
            GameHost.Call("AsheController.OnAttack");
            GameHost.Wait(1);
        }
        return done();
    }

    static int HeroHp() { return int.Parse(GameHost.Screen().First(l => l.Contains("PlayerHp")).Split('=')[1].Split('/')[0]); }

    [Fact]
    public void WalkingIntoTheCampClosesItsWallsAndBringsItsFirstWave()
    {
        EnterCamp("Goblin", "Kobold");
        Assert.Equal(2, Creeps().Length);
        Assert.All(Creeps(), c => Assert.Equal("Goblin(Clone)", c.name));
        Assert.True(Play.Shows("txtNumberEnemy = 0 / 2"));
        Assert.All(BarrierScript.GetListBarrierByID(1), w => Assert.True(w.GetComponent<BoxCollider2D>().enabled));
    }

    [Fact]
    public void RangedCreepsShootTheStillHero()
    {
        EnterCamp("Wizard");
        GameHost.Wait(10);
        Assert.True(HeroHp() < 500);
    }

    [Fact]
    public void MeleeCreepsSwingAtTheStillHeroUntilItDies()
    {
        var hero = EnterCamp("Kobold");
        GameHost.Wait(10);
        Assert.True(HeroHp() < 500);
        hero.OnHitIntoHP(-(HeroHp() - 5));
        Assert.True(EngineLoop.RunUntil(() => GamePlayController.Instance.gameState == GAME_STATE.gameOver, 20));
    }

    [Fact]
    public void AHitCreepShowsItsLostHpAndHpBarAndDeadLeavesASoulThatGivesExp()
    {
        EnterCamp("Goblin");
        var creep = Creeps()[0];
        Assert.True(FightUntil(() => creep.OnGetPercentHp() < 1));
        Assert.True(creep.ehb.bar.activeSelf);
        Assert.NotEmpty(Object.FindObjectsOfType<LostHpDisplay>());
        Assert.True(FightUntil(() => GamePlayController.Instance.exp > 0));
        Assert.True(Play.Shows("txtNumberEnemy = 1 / 2") || Play.Shows("txtNumberEnemy = 2 / 2"));
    }

    [Fact]
    public void AClearedWaveCountsDownToTheNextAndTheLastOpensTheWallsAndTheVictoryPort()
    {
        var hero = EnterCamp("Goblin", "Kobold");
        Assert.True(FightUntil(() => Play.Shows("Next Wave is coming in")));
        Assert.True(FightUntil(() => Creeps().Any(c => c.name == "Kobold(Clone)")));
        Assert.True(FightUntil(() => EnemyCamp.IsAllCampPassed()));
        Assert.All(BarrierScript.GetListBarrierByID(1), w => Assert.False(w.GetComponent<BoxCollider2D>().enabled));
        GameHost.Wait(1.5f);
        Assert.False(Play.Shows("txtNumberEnemy") || Play.Shows("Next Wave is coming in"));
        Assert.True(TeleportScript.AllPort.Single(p => p.type == TELEPORT_TYPE.type_victory).Active);
        hero.transform.position = new Vector3(0, 27, 0);
        Assert.True(EngineLoop.RunUntil(() => GamePlayController.Instance.gameState == GAME_STATE.gameVictory, 5));
    }

    [Fact]
    public void AStunnedCreepStandsStillForTheTimeThenMovesOn()
    {
        EnterCamp("Minion");
        var creep = Creeps()[0];
        creep.OnStuned(2);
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
        troll.Onhit(100);
        float hurt = troll.OnGetPercentHp();
        GameHost.Wait(2);
        Assert.True(troll.OnGetPercentHp() > hurt);
        Assert.False(troll.Onhit(1000));
        Assert.False(troll.Onhit(10));
        Assert.Equal(0, troll.OnGetPercentHp());
    }
}
