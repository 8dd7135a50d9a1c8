using System.Linq;
using Xunit;
using UnityEngine;
using Spine.Unity;
using GameSparks.Core;

/// <summary>A small campaign level for these tests: ground, a gold coin 2 below the hero's spawn at the origin, and an
/// open victory gate 6 below.</summary>
public static class Level
{
    static GameObject Map()
    {
        var map = EngineLoop.NewPrefab("TestMap");
        EngineLoop.NewObject("Ground", map.transform);
        var coin = EngineLoop.NewObject("Coin", map.transform);
        coin.tag = "IngameItem";
        coin.transform.localPosition = new Vector3(0, -2, 0);
        coin.AddComponent<SkeletonAnimation>();
        coin.AddComponent<CircleCollider2D>().radius = 0.3f;
        coin.AddComponent<InGameItemController>().igiModel = new InGameItemModel(INGAME_ITEM_TYPE.gold, 10);
        var gate = EngineLoop.NewObject("VictoryGate", map.transform);
        gate.transform.localPosition = new Vector3(0, -6, 0);
        var portal = ScriptableObject.CreateInstance<SkeletonDataAsset>();
        foreach (var a in new[] { "off", "on", "idle_on", "idle_off" }) portal.AddAnimation(a, 0.5f);
        gate.AddComponent<SkeletonAnimation>().skeletonDataAsset = portal;
        gate.AddComponent<MeshRenderer>();
        gate.AddComponent<BoxCollider2D>().isTrigger = true;
        var port = gate.AddComponent<TeleportScript>();
        port.type = TELEPORT_TYPE.type_victory;
        port.Active = true;
        return map;
    }

    /// <summary>Starts map 0 of the campaign as the campaign panel does (bundles, then scene 2), on the test map, with the
    /// given hero as the player's hero in use (its skills 1-4 in Ashe's slots), and waits until the controls show.</summary>
    public static HeroController Enter(HERO_TYPE hero = HERO_TYPE.Ashe, int tutorialChap = int.MaxValue)
    {
        Play.Start(tutorialChap);
        var used = DataManager.Instance.HeroUsed;
        used.type = hero;
        foreach (var skill in used.listSkill) skill.SkillID = (SkillID)System.Enum.Parse(typeof(SkillID), hero + skill.SkillID.ToString().Substring(4));
        GlobalData.ModeGame = MODE_GAME.CAMPAIGN;
        GameManager.Instance.CurrentSelectedMap = 0;
        bool ready = false;
        AssetBundleController.Instance.StartCoroutine(Prepare(() => ready = true));
        EngineLoop.RunUntil(() => ready, 30);
        DataManager.Instance.CurrentMap = Map();
        UnityEngine.SceneManagement.SceneManager.LoadScene(2);
        EngineLoop.RunUntil(() => UIGamePlayController.Instance != null && UIGamePlayController.Instance.joystick.canTouch, 10);
        return GamePlayController.Instance.CurrentHero;
    }

    static System.Collections.IEnumerator Prepare(System.Action done)
    {
        yield return AssetBundleController.Instance.StartCoroutine(AssetBundleController.Instance.PrepareAssetBundle(0));
        done();
    }

    public static UIGamePlayController UI { get { return UIGamePlayController.Instance; } }
}

/// <summary>A thing to shoot at: tagged "Enemy" on the Enemy layer, it counts the damage it takes.</summary>
public class Dummy : MonoBehaviour, IDamage
{
    public float Taken;

    public static Dummy At(float x, float y)
    {
        var go = EngineLoop.NewObject("Dummy", null);
        go.tag = "Enemy";
        go.layer = LayerMask.NameToLayer("Enemy");
        go.transform.position = new Vector3(x, y, 0);
        go.AddComponent<CircleCollider2D>().radius = 0.5f;
        return go.AddComponent<Dummy>();
    }

    public bool Onhit(float hp, bool showLostHp = true) { Taken += hp; return true; }
    public bool OnhitCrit(float hp, bool showLostHp = true) { Taken += hp; return true; }
    public void OnStuned(float time) { }
    public void OnFrozened(float time) { }
    public void OnSlow(float decreaseSpeed) { }
    public void UnOnSlow(float decreaseSpeed) { }
    public void OnSlow(float time, float decreaseSpeed) { }
}

public class LevelPlayTests
{
    const string Joystick = "UIGamePlayController/BottomLeft/joystick";

    [Fact]
    public void TheHeroComesInAndTheControlsAppear()
    {
        var hero = Level.Enter();
        Assert.True(hero.gameObject.activeSelf);
        Assert.Equal(HERO_STATE.idle, hero.heroState);
        Assert.Equal(new Vector2(-60, 0), Level.UI.BottomRight.GetComponent<RectTransform>().anchoredPosition);
        Assert.True(Play.Shows("PlayerHp = 500/500") && Play.Shows("PlayerLevel = Lv1"));
    }

    [Fact]
    public void TheJoystickMovesAndTurnsTheHeroAndReleasingStopsIt()
    {
        var hero = Level.Enter();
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
        var hero = Level.Enter(type);
        var dummy = Dummy.At(0, 3);
        GameHost.Tap("UIGamePlayController/BottomRight/BtnAttack");
        GameHost.Wait(0.3f);
        Assert.NotEmpty(Object.FindObjectsOfType<NormalHeroBullet>());
        GameHost.Wait(1);
        Assert.True(dummy.Taken > 0);
    }

    [Fact]
    public void GarensAttackHurtsWithHisSword()
    {
        Level.Enter(HERO_TYPE.Garen);
        var dummy = Dummy.At(0, 1);
        GameHost.Tap("UIGamePlayController/BottomRight/BtnAttack");
        GameHost.Wait(0.6f);
        Assert.True(dummy.Taken > 0);
    }

    [Fact]
    public void DashLeapsForwardAndWaitsItsCooldown()
    {
        var hero = Level.Enter(HERO_TYPE.Graves);
        GameHost.Tap("UIGamePlayController/BottomRight/BtnDash");
        GameHost.Wait(1);
        Assert.InRange(hero.transform.position.y, 3.5f, 4.1f);
        Assert.True(Level.UI.imgCoolDownDashMash.gameObject.activeSelf);
        GameHost.Tap("UIGamePlayController/BottomRight/BtnDash");
        GameHost.Wait(1);
        Assert.InRange(hero.transform.position.y, 3.5f, 4.1f);
        GameHost.Wait(4);
        Assert.False(Level.UI.imgCoolDownDashMash.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(HERO_TYPE.Ashe)]
    [InlineData(HERO_TYPE.Garen)]
    [InlineData(HERO_TYPE.Invoker)]
    public void ASkillCastsWithManaAndThenWaitsItsCooldown(HERO_TYPE type)
    {
        var hero = Level.Enter(type);
        var skill = hero.heroUsingModel.GetSkillModelDataBySlot(1);
        GameHost.Tap("UIGamePlayController/BottomRight/BtnSkill1");
        Assert.Equal(100 - skill.ManaCost, hero.OnGetCurrentMana(), 0);
        Assert.True(hero.cooldownSkill[0] > skill.Cooldown - 0.5f);
        GameHost.Wait(1);
        GameHost.Tap("UIGamePlayController/BottomRight/BtnSkill1");
        Assert.True(hero.OnGetCurrentMana() > 100 - skill.ManaCost);
        Assert.True(Level.UI.sbcSkill[0].MaskCoolDown.fillAmount > 0.5f);
    }

    [Fact]
    public void ASkillWithoutManaDoesNotCast()
    {
        var hero = Level.Enter();
        hero.AddCurrentMana(-100);
        GameHost.Tap("UIGamePlayController/BottomRight/BtnSkill1");
        Assert.Equal(0, hero.cooldownSkill[0]);
    }

    [Fact]
    public void AnAimedSkillTurnsTheHeroWithItsStickAndCastsOnRelease()
    {
        var hero = Level.Enter();
        var skill = hero.heroUsingModel.GetSkillModelDataBySlot(3);
        GameHost.Drag("UIGamePlayController/BottomRight/BtnSkill3", 100, 0, 0.5f);
        Assert.True(hero.transform.up.x > 0.9f);
        Assert.Equal(skill.Cooldown, hero.cooldownSkill[2], 0);
        Assert.False(Level.UI.btnCancelSkill.gameObject.activeSelf);
    }

    [Fact]
    public void AnAimedSkillDroppedOnTheCancelButtonIsNotCast()
    {
        var hero = Level.Enter();
        GameHost.Drag("UIGamePlayController/BottomRight/BtnSkill3", 100, 0, 0.5f, "UIGamePlayController/BottomRight/btnCancelSkill");
        Assert.Equal(0, hero.cooldownSkill[2]);
        Assert.False(Level.UI.btnCancelSkill.gameObject.activeSelf);
    }

    [Fact]
    public void TheHudFollowsHpManaAndGold()
    {
        var hero = Level.Enter();
        hero.OnHit(105);
        GameHost.Tap("UIGamePlayController/BottomRight/BtnSkill1");
        GameHost.Drag(Joystick, 0, -100, 0.8f);
        GameHost.Wait(1);
        Assert.True(Play.Shows("PlayerHp = 400/500"));
        Assert.True(Play.Shows("PlayerMana = 8"));
        Assert.True(Play.Shows("txtGold = 10"));
    }

    [Fact]
    public void ThePotionBarHealsAndCoolsDownItsGroup()
    {
        var hero = Level.Enter();
        hero.OnHit(305);
        GameHost.Tap("UIGamePlayController/InventoryIngameContent/UIInventoryIngameItemPrefab(Clone)/ItemIcon");
        Assert.Equal(0.6f, hero.OnGetPercentCurrentHP(), 2);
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
        var hero = Level.Enter();
        GameHost.Key("Escape");
        Assert.Equal(0, Time.timeScale);
        var pause = Level.UI.Pause;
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
