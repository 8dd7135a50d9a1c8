using System.Linq;
using Xunit;
using UnityEngine;

public class LevelPlayTests
{
    const string Joystick = "UIGamePlayController/BottomLeft/joystick";

    static bool AnyCreepHurt() { return Object.FindObjectsOfType<EnemyController>().Any(c => c.OnGetPercentHp() < 1); }

    [Fact]
    public void TheHeroComesInAndTheControlsAppear()
    {
        var hero = PlayLevel.Start(3);
        Assert.True(hero.gameObject.activeSelf);
        Assert.Equal(HERO_STATE.idle, hero.heroState);
        Assert.Equal(new Vector2(-60, 0), PlayLevel.UI.BottomRight.GetComponent<RectTransform>().anchoredPosition);
        Assert.True(Play.Shows("PlayerHp = 500/500") && Play.Shows("PlayerLevel = Lv1"));
    }

    [Fact]
    public void TheJoystickMovesAndTurnsTheHeroAndReleasingStopsIt()
    {
        var hero = PlayLevel.Start(3);
        GameHost.Drag(Joystick, 100, 0, 1);
        Assert.True(hero.transform.position.x > 2);
        Assert.True(hero.transform.up.x > 0.9f);
        Assert.Equal(HERO_STATE.idle, hero.heroState);
        var x = hero.transform.position.x;
        GameHost.Wait(0.5f);
        Assert.Equal(x, hero.transform.position.x);
    }

    [Theory]
    [InlineData(HERO_TYPE.Ashe)]
    [InlineData(HERO_TYPE.Invoker)]
    [InlineData(HERO_TYPE.Graves)]
    public void AttackShootsABulletThatHurtsTheEnemyInItsWay(HERO_TYPE type)
    {
        PlayLevel.Start(3, PlayLevel.Hero(type.ToString()), "Goblin");
        GameHost.Drag(Joystick, 0, 100, 2);
        GameHost.Tap("UIGamePlayController/BottomRight/BtnAttack");
        Assert.True(EngineLoop.RunUntil(() => Object.FindObjectsOfType<NormalHeroBullet>().Length > 0, 0.3f));
        GameHost.Wait(1);
        Assert.True(AnyCreepHurt());
    }

    [Fact]
    public void GarensAttackHurtsWithHisSword()
    {
        PlayLevel.Start(3, PlayLevel.Hero("Garen"), "Kobold");
        GameHost.Drag(Joystick, 0, 100, 2);
        GameHost.Wait(2);
        GameHost.Tap("UIGamePlayController/BottomRight/BtnAttack");
        GameHost.Wait(0.6f);
        Assert.True(AnyCreepHurt());
    }

    [Fact]
    public void DashLeapsForwardAndWaitsItsCooldown()
    {
        var hero = PlayLevel.Start(3, PlayLevel.Hero("Graves"));
        GameHost.Tap("UIGamePlayController/BottomRight/BtnDash");
        GameHost.Wait(1);
        Assert.InRange(hero.transform.position.y, 3.5f, 4.1f);
        Assert.True(PlayLevel.UI.imgCoolDownDashMash.gameObject.activeSelf);
        GameHost.Tap("UIGamePlayController/BottomRight/BtnDash");
        GameHost.Wait(1);
        Assert.InRange(hero.transform.position.y, 3.5f, 4.1f);
        GameHost.Wait(4);
        Assert.False(PlayLevel.UI.imgCoolDownDashMash.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(HERO_TYPE.Ashe)]
    [InlineData(HERO_TYPE.Garen)]
    [InlineData(HERO_TYPE.Invoker)]
    public void ASkillCastsWithManaAndThenWaitsItsCooldown(HERO_TYPE type)
    {
        var hero = PlayLevel.Start(3, PlayLevel.Hero(type.ToString()));
        var skill = hero.heroUsingModel.GetSkillModelDataBySlot(1);
        GameHost.Tap("UIGamePlayController/BottomRight/BtnSkill1");
        Assert.Equal(100 - skill.ManaCost, hero.OnGetCurrentMana(), 0);
        Assert.True(hero.cooldownSkill[0] > skill.Cooldown - 0.5f);
        GameHost.Wait(1);
        GameHost.Tap("UIGamePlayController/BottomRight/BtnSkill1");
        Assert.True(hero.OnGetCurrentMana() > 100 - skill.ManaCost);
        Assert.True(PlayLevel.UI.sbcSkill[0].MaskCoolDown.fillAmount > 0.5f);
    }

    [Fact]
    public void ASkillWithoutManaDoesNotCast()
    {
        var hero = PlayLevel.Start(3, PlayLevel.Hero("Ashe", new { MaxMana = 10 }));
        GameHost.Tap("UIGamePlayController/BottomRight/BtnSkill1");
        Assert.Equal(0, hero.cooldownSkill[0]);
    }

    [Fact]
    public void AnAimedSkillTurnsTheHeroWithItsStickAndCastsOnRelease()
    {
        var hero = PlayLevel.Start(3);
        var skill = hero.heroUsingModel.GetSkillModelDataBySlot(3);
        GameHost.Drag("UIGamePlayController/BottomRight/BtnSkill3", 100, 0, 0.5f);
        Assert.True(hero.transform.up.x > 0.9f);
        Assert.Equal(skill.Cooldown, hero.cooldownSkill[2], 0);
        Assert.False(PlayLevel.UI.btnCancelSkill.gameObject.activeSelf);
    }

    [Fact]
    public void AnAimedSkillDroppedOnTheCancelButtonIsNotCast()
    {
        var hero = PlayLevel.Start(3);
        GameHost.Drag("UIGamePlayController/BottomRight/BtnSkill3", 100, 0, 0.5f, "UIGamePlayController/BottomRight/btnCancelSkill");
        Assert.Equal(0, hero.cooldownSkill[2]);
        Assert.False(PlayLevel.UI.btnCancelSkill.gameObject.activeSelf);
    }

    [Fact]
    public void TheHudFollowsHpManaAndGold()
    {
        // On map 1 the spikes to the left hurt, and a coin lies 2 up the way.
        var hero = PlayLevel.Start(0);
        GameHost.Drag(Joystick, 0, 100, 1);
        Assert.True(Play.Shows("txtGold = 10"));
        GameHost.Drag(Joystick, 0, -100, 1);
        GameHost.Drag(Joystick, -100, 0, 3.2f);
        GameHost.Wait(1);
        GameHost.Drag(Joystick, 100, 0, 0.5f);
        GameHost.Wait(1);
        Assert.False(Play.Shows("PlayerHp = 500/500"));
        Assert.True(Play.Shows("PlayerHp = " + hero.OnGetStringCurrentHP()));
        GameHost.Tap("UIGamePlayController/BottomRight/BtnSkill1");
        GameHost.Wait(1);
        Assert.True(Play.Shows("PlayerMana = 8"));
    }

    [Fact]
    public void ThePotionBarHealsAndCoolsDownItsGroup()
    {
        // The gas on map 1 takes 15 hp each 2 seconds that the hero stands in it.
        var hero = PlayLevel.Start(0);
        GameHost.Drag(Joystick, -100, -100, 3);
        GameHost.Wait(14);
        GameHost.Drag(Joystick, 100, 100, 1);
        var hurt = hero.OnGetPercentCurrentHP();
        Assert.True(hurt < 0.8f);
        GameHost.Tap("UIGamePlayController/InventoryIngameContent/UIInventoryIngameItemPrefab(Clone)/ItemIcon");
        Assert.Equal(hurt + 0.2f, hero.OnGetPercentCurrentHP(), 2);
        Assert.True(Play.Shows("number = 2"));
        Assert.True(Play.Sent("UPDATE_INGAME_INVENTORY"));
        GameHost.Tap("UIGamePlayController/InventoryIngameContent/UIInventoryIngameItemPrefab(Clone)/ItemIcon");
        Assert.True(Play.Shows("number = 2"));
        GameHost.Wait(30);
        GameHost.Tap("UIGamePlayController/InventoryIngameContent/UIInventoryIngameItemPrefab(Clone)/ItemIcon");
        Assert.True(Play.Shows("number = 1"));
    }

    [Fact]
    public void EscapePausesTheSettingsSetTheSoundAndResumeGoesOn()
    {
        PlayLevel.Start(3);
        GameHost.Key("Escape");
        Assert.Equal(0, Time.timeScale);
        var pause = PlayLevel.UI.Pause;
        Assert.True(pause.gameObject.activeSelf);
        pause.BGMslider.value = 0.25f;
        GameHost.Tap("UIGamePlayController/Pause/SFXMute");
        Assert.Equal(0.25f, DataManager.Instance.BGMValue);
        Assert.True(DataManager.Instance.SFXMute);
        GameHost.Tap("UIGamePlayController/Pause/BtnResume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(pause.gameObject.activeSelf);
    }
}
