/*
 * Plays levels through their own controls: each test starts a level with PlayLevel.Start,
 * sometimes naming a hero and a creep, then acts only through GameHost taps, drags, key presses
 * and waits. It checks the hero, the creeps, the HUD text and UI objects. Hero and skill setups
 * are changes to the server's data: PlayLevel.Hero gives one for a hero, and Skills wraps such a
 * change to swap in skill records by id or slot. Waits advance game time, so the asserted
 * distances, mana and cooldowns follow from the seconds passed.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;
using UnityEngine;
using Object = UnityEngine.Object;

public class LevelPlayTests
{
    /// <summary>
    /// UI path of the movement stick; a drag's x and y give the direction and its last argument the
    /// seconds it is held.
    /// </summary>
    const string Joystick = "UIGamePlayController/BottomLeft/joystick";

    /// <summary>
    /// True when at least one creep in the scene is below full health, read as a fraction where 1
    /// is full; with no creeps it is false.
    /// </summary>
    static bool AnyCreepHurt() { return Object.FindObjectsOfType<EnemyController>().Any(c => c.OnGetPercentHp() < 1); }

    [Fact]
    public void TheHeroComesInAndTheControlsAppear()
    {
        var hero = PlayLevel.Start(3);
        Assert.True(hero.gameObject.activeSelf);
        Assert.Equal(HERO_STATE.idle, hero.heroState);
        // The attack and skill panel must sit at its resting place, 60 left of its anchor, once
        // the hero has come in.
        Assert.Equal(new Vector2(-60, 0), PlayLevel.UI.BottomRight.GetComponent<RectTransform>().anchoredPosition);
        Assert.True(Play.Shows("PlayerHp = 500/500") && Play.Shows("PlayerLevel = Lv1"));
    }

    [Fact]
    public void TheJoystickMovesAndTurnsTheHeroAndReleasingStopsIt()
    {
        var hero = PlayLevel.Start(3);
        // Holding the stick fully right for one second must carry the hero more than 2 units right
        // and turn its up axis, which these tests read as its facing, toward +x.
        GameHost.Drag(Joystick, 100, 0, 1);
        Assert.True(hero.transform.position.x > 2);
        Assert.True(hero.transform.up.x > 0.9f);
        Assert.Equal(HERO_STATE.idle, hero.heroState);
        var x = hero.transform.position.x;
        // Half a second after the stick is let go the hero must not have moved at all, so
        // releasing stops it at once rather than letting it drift.
        GameHost.Wait(0.5f);
        Assert.Equal(x, hero.transform.position.x);
    }

    [Theory]
    [InlineData(HERO_TYPE.Ashe)]
    [InlineData(HERO_TYPE.Invoker)]
    [InlineData(HERO_TYPE.Graves)]
    public void AttackShootsABulletThatHurtsTheEnemyInItsWay(HERO_TYPE type)
    {
        // Each ranged hero is placed with a Goblin, and walking up for two seconds brings it
        // within shot before the attack is tapped.
        PlayLevel.Start(3, PlayLevel.Hero(type.ToString()), "Goblin");
        GameHost.Drag(Joystick, 0, 100, 2);
        GameHost.Tap("UIGamePlayController/BottomRight/BtnAttack");
        // RunUntil reports whether the condition held before the limit, so a bullet must exist
        // within 0.3 s of the tap; a second more lets it reach and hurt a creep.
        Assert.True(EngineLoop.RunUntil(() => Object.FindObjectsOfType<NormalHeroBullet>().Length > 0, 0.3f));
        GameHost.Wait(1);
        Assert.True(AnyCreepHurt());
    }

    [Fact]
    public void GarensAttackHurtsWithHisSword()
    {
        PlayLevel.Start(3, PlayLevel.Hero("Garen"), "Kobold");
        GameHost.Drag(Joystick, 0, 100, 2);
        // Garen shoots no bullet, so the check is only that a creep lost health within 0.6 s of
        // the swing, after walking up two seconds and waiting two more.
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
        // A second after the first dash the hero must be between 3.5 and 4.1 up, and the cooldown
        // mask must show.
        Assert.InRange(hero.transform.position.y, 3.5f, 4.1f);
        Assert.True(PlayLevel.UI.imgCoolDownDashMash.gameObject.activeSelf);
        // A tap during the cooldown must leave y in the same range, so no second dash happens;
        // four more seconds, about six after the first dash, clear the mask.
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
        // Mana starts at 100 here, so a skill costing 20 must leave 80, compared as whole numbers.
        Assert.Equal(100 - skill.ManaCost, hero.OnGetCurrentMana(), 0);
        // The cooldown counter for slot 1 is index 0, and it must start within half a second of
        // the skill's full cooldown.
        Assert.True(hero.cooldownSkill[0] > skill.Cooldown - 0.5f);
        GameHost.Wait(1);
        // One second on, mana has regrown above the post-cast value and a tap while the skill
        // still cools must not spend it again; the button's mask stays more than half filled.
        GameHost.Tap("UIGamePlayController/BottomRight/BtnSkill1");
        Assert.True(hero.OnGetCurrentMana() > 100 - skill.ManaCost);
        Assert.True(PlayLevel.UI.sbcSkill[0].MaskCoolDown.fillAmount > 0.5f);
    }

    [Fact]
    public void ASkillWithoutManaDoesNotCast()
    {
        // With mana capped at 10 the tap must not cast, seen as the slot's cooldown staying 0.
        var hero = PlayLevel.Start(3, PlayLevel.Hero("Ashe", new { MaxMana = 10 }));
        GameHost.Tap("UIGamePlayController/BottomRight/BtnSkill1");
        Assert.Equal(0, hero.cooldownSkill[0]);
    }

    [Fact]
    public void AnAimedSkillTurnsTheHeroWithItsStickAndCastsOnRelease()
    {
        var hero = PlayLevel.Start(3);
        var skill = hero.heroUsingModel.GetSkillModelDataBySlot(3);
        // Slot 3's cooldown is index 2. Dragging its button right for half a second aims the hero
        // at +x, the release casts and starts the full cooldown, and the cancel button is hidden
        // again.
        GameHost.Drag("UIGamePlayController/BottomRight/BtnSkill3", 100, 0, 0.5f);
        Assert.True(hero.transform.up.x > 0.9f);
        Assert.Equal(skill.Cooldown, hero.cooldownSkill[2], 0);
        Assert.False(PlayLevel.UI.btnCancelSkill.gameObject.activeSelf);
    }

    [Fact]
    public void AnAimedSkillDroppedOnTheCancelButtonIsNotCast()
    {
        var hero = PlayLevel.Start(3);
        // The drag's last argument names where it ends; ending on the cancel button must leave the
        // cooldown at 0, so nothing was cast, and still hide the button.
        GameHost.Drag("UIGamePlayController/BottomRight/BtnSkill3", 100, 0, 0.5f, "UIGamePlayController/BottomRight/btnCancelSkill");
        Assert.Equal(0, hero.cooldownSkill[2]);
        Assert.False(PlayLevel.UI.btnCancelSkill.gameObject.activeSelf);
    }

    [Fact]
    public void TheHudFollowsHpManaAndGold()
    {
        // On map 1 the spikes to the left hurt, and a coin lies 2 up the way.
        var hero = PlayLevel.Start(0);
        // One second up reaches the coin, bringing gold to 10.
        GameHost.Drag(Joystick, 0, 100, 1);
        Assert.True(Play.Shows("txtGold = 10"));
        // Back down, then 3.2 s left onto the spikes, a second on them and half a second right off
        // them.
        GameHost.Drag(Joystick, 0, -100, 1);
        GameHost.Drag(Joystick, -100, 0, 3.2f);
        GameHost.Wait(1);
        GameHost.Drag(Joystick, 100, 0, 0.5f);
        GameHost.Wait(1);
        Assert.False(Play.Shows("PlayerHp = 500/500"));
        // The HUD text must equal the hero's own hp string, so it follows the value rather than a
        // fixed one.
        Assert.True(Play.Shows("PlayerHp = " + hero.OnGetStringCurrentHP()));
        // Casting Skill1 spends mana, and the HUD must show the new amount a second later.
        GameHost.Tap("UIGamePlayController/BottomRight/BtnSkill1");
        GameHost.Wait(1);
        Assert.True(Play.Shows("PlayerMana = 8"));
    }

    [Fact]
    public void ThePotionBarHealsAndCoolsDownItsGroup()
    {
        // The gas on map 1 takes 15 hp each 2 seconds that the hero stands in it.
        var hero = PlayLevel.Start(0);
        // About 14 s in the gas give seven ticks of 15, which is 105 of 500 hp, leaving 0.79 of
        // it, under the asserted 0.8.
        GameHost.Drag(Joystick, -100, -100, 3);
        GameHost.Wait(14);
        // A second up-right takes the hero out of the gas before hp is read, so no tick lands
        // between the read and the potion.
        GameHost.Drag(Joystick, 100, 100, 1);
        var hurt = hero.OnGetPercentCurrentHP();
        Assert.True(hurt < 0.8f);
        GameHost.Tap("UIGamePlayController/InventoryIngameContent/UIInventoryIngameItemPrefab(Clone)/ItemIcon");
        // The potion restores 0.2 of full hp, checked to two decimals: 0.79 becomes 0.99.
        Assert.Equal(hurt + 0.2f, hero.OnGetPercentCurrentHP(), 2);
        // The slot's count drops to 2, and the change is reported as UPDATE_INGAME_INVENTORY.
        Assert.True(Play.Shows("number = 2"));
        Assert.True(Play.Sent("UPDATE_INGAME_INVENTORY"));
        // A tap during the group's cooldown must not use a potion, so the count stays 2; after 30
        // s the next tap uses one.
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
        // Escape must pause by stopping time, with timeScale 0, and open the pause panel.
        GameHost.Key("Escape");
        Assert.Equal(0, Time.timeScale);
        var pause = PlayLevel.UI.Pause;
        Assert.True(pause.gameObject.activeSelf);
        // The music slider is set directly and the SFX mute by a tap; both values must reach
        // DataManager before resume.
        pause.BGMslider.value = 0.25f;
        GameHost.Tap("UIGamePlayController/Pause/SFXMute");
        Assert.Equal(0.25f, DataManager.Instance.BGMValue);
        Assert.True(DataManager.Instance.SFXMute);
        GameHost.Tap("UIGamePlayController/Pause/BtnResume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(pause.gameObject.activeSelf);
    }

    const string Skill1 = "UIGamePlayController/BottomRight/BtnSkill1";

    /// <summary>A change of the server's data: the hero in use as `hero` makes it (see PlayLevel.Hero), holding these skills (each the skill's data
    /// fields), each in place of the one with its id or slot.</summary>
    static Action<JObject> Skills(Action<JObject> hero, params object[] skills)
    {
        // The change is built now and applied later to the data the level starts with; the hero's
        // own change runs first, so the skill list edited is the one it leaves.
        return data =>
        {
            hero(data);
            // The cast gives the array held inside data, so removing and adding here edit the data
            // itself.
            var list = (JArray)data["GET_ALL_HEROES_OF_PLAYER"]["detailUsingHero"]["skill"];
            // Each anonymous object becomes a JObject whose property names are the skill's field
            // names.
            foreach (var skill in skills.Select(JObject.FromObject))
            {
                // Records sharing the new skill's id or slot are removed first, so AsheSkill4 with
                // Slot 1 removes both an old AsheSkill4 and whatever sat in slot 1. ToList copies
                // the matches, so the removals do not change the array while Where is still
                // walking it.
                foreach (var old in list.Where(o => (string)o["SkillID"] == (string)skill["SkillID"] || (int)o["Slot"] == (int)skill["Slot"]).ToList()) old.Remove();
                list.Add(skill);
            }
        };
    }

    [Fact]
    public void AshesAgilityBuffsAddTheirOwnDataOnceWhileTheyLastWithOneEffectEach()
    {
        var hero = PlayLevel.Start(3, Skills(PlayLevel.Hero("Ashe"), new { SkillID = "AsheSkill4", Slot = 1, ManaCost = 10, CoolDown = 1, Duration = 5, Agi = 20 },
            new { SkillID = "AsheSkill5", Slot = 2, ManaCost = 15, CoolDown = 1, Duration = 3, SkillDamage = 50, Agi = 10 }));
        GameHost.Tap(Skill1);
        // Base Agi is 100 here, and AsheSkill4 adds 20, giving 120.
        Assert.Equal(120, hero.heroUsingModel.heroParameter.Agi);
        GameHost.Wait(2);
        // Two seconds on, past the 1 s cooldown, a recast must not add another 20. AsheSkill5 then
        // costs its 15 mana and adds 10 Agi and 50 damage, for 130.
        GameHost.Tap(Skill1);
        var mana = hero.OnGetCurrentMana();
        GameHost.Tap("UIGamePlayController/BottomRight/BtnSkill2");
        Assert.Equal(mana - 15, hero.OnGetCurrentMana(), 0);
        Assert.Equal(130, hero.heroUsingModel.heroParameter.Agi);
        Assert.Equal(50, hero.AddedDamage);
        // AsheSkill4 was cast twice, yet only one of its effects may show.
        Assert.Equal(1, PlayLevel.Shown("showingSkillEffect4").Count);
        // Six seconds after the recast at t=2 is t=8, past the end of either buff, so Agi is back
        // to 100, added damage is 0 and no effect remains.
        GameHost.Wait(6);
        Assert.Equal(100, hero.heroUsingModel.heroParameter.Agi);
        Assert.Equal(0, hero.AddedDamage);
        Assert.Equal(0, PlayLevel.Shown("showingSkillEffect4").Count + PlayLevel.Shown("showingSkillEffect5").Count);
    }

    [Fact]
    public void AshesFrostBuffShotsKeepItsStoredDamageAndARecastShowsOneEffect()
    {
        var hero = PlayLevel.Start(3, Skills(PlayLevel.Hero("Ashe"), new { SkillID = "AsheSkill8", Slot = 1, ManaCost = 10, CoolDown = 1, Duration = 10, SkillDamage = 50 }));
        GameHost.Tap(Skill1);
        // Eight shots half a second apart fill four of the buff's ten seconds; the skill's stored
        // damage must still be the 50 it was given.
        for (int i = 0; i < 8; i++)
        {
            GameHost.Tap(PlayLevel.Attack);
            GameHost.Wait(0.5f);
        }
        Assert.Equal(50, hero.heroUsingModel.GetSkillModelDataById(SkillID.AsheSkill8).Damage);
        // A recast must leave one effect, not two, and 11 s later, past the 10 s duration, none.
        GameHost.Tap(Skill1);
        Assert.Equal(1, PlayLevel.Shown("skillEffect8").Count);
        GameHost.Wait(11);
        Assert.Equal(0, PlayLevel.Shown("skillEffect8").Count);
    }

    [Fact]
    public void AshesBarrageShootsAtItsOwnSpeed()
    {
        PlayLevel.Start(3, Skills(PlayLevel.Hero("Ashe"), new { SkillID = "AsheSkill9", Slot = 1, ManaCost = 10, CoolDown = 1, SkillDamage = 2, BulletSpeed = 20 }));
        GameHost.Tap(Skill1);
        GameHost.Wait(1);
        // Barrage bullets are picked by clone name so normal attack bullets are not counted; each
        // must move at the BulletSpeed of 20 set here, compared as whole numbers.
        var shots = Object.FindObjectsOfType<NormalHeroBullet>().Where(b => b.name == "AsheBulletSkill9(Clone)").ToList();
        Assert.NotEmpty(shots);
        Assert.All(shots, b => Assert.Equal(20, b.GetComponent<Rigidbody2D>().velocity.magnitude, 0));
    }

    static float Speed(EnemyController creep)
    {
        // Reads the creep's non-public instance field maxSpeed by reflection: the value a slow
        // lowers and its end must restore.
        return (float)typeof(EnemyController).GetField("maxSpeed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(creep);
    }

    [Fact]
    public void AshesSlowingFieldFreesTheCreepsStillInItWhenItEnds()
    {
        var field = new { SkillID = "AsheSkill6", TypeOfControll = 1, Slot = 1, ManaCost = 10, CoolDown = 1, Duration = 3, SkillDamage = 1, RangeSkill = 6 };
        PlayLevel.Start(3, Skills(PlayLevel.Hero("Ashe"), field), "Kobold");
        // Turns auto-target on, so the skill is aimed by the game rather than by a drag.
        GameHost.Call("UIGamePlayController.OnTogleAutoTargetValueChanged", "true");
        GameHost.Drag(PlayLevel.Joystick, 0, 100, 2);
        GameHost.Wait(2);
        // The creep nearest the hero is the one the field should cover, and its speed is read
        // before the cast.
        var creep = Object.FindObjectsOfType<EnemyController>().OrderBy(c => Vector3.Distance(c.transform.position, GamePlayController.Instance.CurrentHero.transform.position)).First();
        float speed = Speed(creep);
        GameHost.Tap(Skill1);
        GameHost.Wait(1);
        // One second in it must be slower; three more seconds pass the 3 s duration, and the speed
        // must equal the original exactly, so creeps still inside are freed.
        Assert.True(Speed(creep) < speed);
        GameHost.Wait(3);
        Assert.Equal(speed, Speed(creep));
    }

    [Fact]
    public void AnExplosiveTreeBlownInAshesFieldLeavesIt()
    {
        // SkillDamage 3000 with the hero walked down-right toward the explosive tree lets the
        // field blow it up, leaving no tree and exactly one explosion.
        var field = new { SkillID = "AsheSkill6", TypeOfControll = 1, Slot = 1, ManaCost = 10, CoolDown = 1, Duration = 10, SkillDamage = 3000, RangeSkill = 6 };
        PlayLevel.Start(1, Skills(PlayLevel.Hero("Ashe"), field));
        GameHost.Call("UIGamePlayController.OnTogleAutoTargetValueChanged", "true");
        GameHost.Drag(PlayLevel.Joystick, 100, -100, 2);
        GameHost.Tap(Skill1);
        GameHost.Wait(3);
        Assert.Empty(Object.FindObjectsOfType<ExplosionTree>());
        Assert.Equal(1, PlayLevel.Shown("Explosion").Count);
    }

    [Fact]
    public void GarenDyingInHisSpinIsDefeated()
    {
        // The gas down left on map 1 takes 15 hp each 2 seconds: the third time kills, 2 seconds after the spin starts.
        var spin = new { SkillID = "GarenSkill2", Slot = 2, ManaCost = 10, CoolDown = 1, Duration = 2.2f };
        // HP 35 and a 2.2 s spin fit the gas: two ticks of 15 leave 5, under 0.2 of 35, and the
        // third falls inside the spin.
        var hero = PlayLevel.Start(0, Skills(PlayLevel.Hero("Garen", new { HP = 35 }), spin));
        GameHost.Drag(PlayLevel.Joystick, -100, -100, 3);
        Assert.True(EngineLoop.RunUntil(() => hero.OnGetPercentCurrentHP() < 0.2f, 3));
        GameHost.Tap("UIGamePlayController/BottomRight/BtnSkill2");
        // Dying mid-spin must still end in defeat, seen as the reborn dialog within 10 s.
        Assert.True(EngineLoop.RunUntil(() => PlayLevel.UI.DialogReborn.activeSelf, 10));
    }

    [Fact]
    public void GarensAutoTargetedStrikeFacesTheCreep()
    {
        var hero = PlayLevel.Start(3, PlayLevel.Hero("Garen"), "Goblin");
        GameHost.Call("UIGamePlayController.OnTogleAutoTargetValueChanged", "true");
        GameHost.Drag(PlayLevel.Joystick, 0, 100, 2);
        GameHost.Drag(PlayLevel.Joystick, 100, 0, 0.5f);
        GameHost.Wait(1);
        // The direction to the auto-target is taken before the strike.
        var target = (hero.seekZoneController.targetEnemy.transform.position - hero.transform.position).normalized;
        GameHost.Tap("UIGamePlayController/BottomRight/BtnSkill3");
        // The creep must be more than about 26 degrees off straight up, so facing it is a real
        // turn, and afterward the hero's up axis must be within about 11 degrees of it.
        Assert.True(Vector3.Dot(Vector3.up, target) < 0.9f);
        Assert.True(Vector3.Dot(hero.transform.up, target) > 0.98f);
    }

    [Fact]
    public void ABridgeOverWaterHoldsTheHeroUp()
    {
        var hero = PlayLevel.Start(3);
        // The hero looks at the ground beneath it from its 200th frame on.
        GameHost.Wait(5);
        // Walking down 2 s crosses the water on the bridge to below y -7 with hp still full.
        GameHost.Drag(PlayLevel.Joystick, 0, -100, 2);
        Assert.True(hero.transform.position.y < -7);
        Assert.True(Play.Shows("PlayerHp = 500/500"));
    }
}
