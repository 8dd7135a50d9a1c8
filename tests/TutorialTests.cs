/*
 * Plays the tutorial through the host from chosen chapters. A new player, chapter 0, starts in the
 * tutorial level, and later chapters start in the menu. Tests advance dialog lines, tap the
 * guiding hand, win campaign maps with PlayLevel.Win, and check the chapter saved in DataManager
 * after each step. Pauses in the tutorial level are seen through Time.timeScale, which is 0 while
 * a dialog waits.
 */
using Xunit;
using UnityEngine;

public class TutorialTests
{
    const string Next = "UIGamePlayController/map1Tutorial/btnNext";

    static void NextLines(int count)
    {
        // Each tap shows the next line of the tutorial level's dialog.
        for (int i = 0; i < count; i++) GameHost.Tap(Next);
    }

    [Fact]
    public void NewPlayerPlaysTheTutorialLevelFromTheBossToTheHerosDeathAndArrivesInTheMenuAtChapter1()
    {
        Play.Start(0);
        // No hero exists until the first two lines are read.
        Assert.Null(GamePlayController.Instance.CurrentHero);
        NextLines(2);
        var hero = GamePlayController.Instance.CurrentHero;
        GameHost.Wait(2);
        GameHost.Drag("UIGamePlayController/BottomLeft/joystick", 0, 100, 4);
        // Walking up triggers a dialog that pauses the game with timeScale 0.
        Assert.Equal(0f, Time.timeScale);
        GameHost.Wait(6);
        var boss = Object.FindObjectOfType<BossDragonTutorial>();
        Assert.True(Play.Shows("txtDialog = The dragon is here!"));
        NextLines(2);
        Assert.Equal(1f, Time.timeScale);
        // Attacks up to 60 times, half a second apart, until the next dialog pauses the game
        // again.
        for (int i = 0; i < 60 && Time.timeScale > 0; i++)
        {
            GameHost.Tap("UIGamePlayController/BottomRight/BtnAttack");
            GameHost.Wait(0.5f);
        }
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Play.Shows("txtDialog = It is weakened..."));
        NextLines(2);
        // The boss is left at 1 hp, and the hero then dies on its own within four seconds.
        Assert.Equal(1f, boss.hp);
        GameHost.Wait(4);
        Assert.Equal(HERO_STATE.die, hero.heroState);
        Assert.True(Play.Shows("txtDialog = You fell..."));
        NextLines(1);
        // The last line leads back to the menu scene, saved at chapter 1.
        Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveScene == 1, 30));
        GameHost.Wait(3);
        Assert.Equal(1, DataManager.Instance.TutorialChap);
        Assert.True(Play.Shows("uiTutorial/txtDialog = You are safe now, in the camp."));
    }

    [Fact]
    public void SkipInTheTutorialLevelEndsTheTutorialAndGoesToTheMenu()
    {
        Play.Start(0);
        GameHost.Call("UIGamePlayController.OnBtnSkipClick");
        Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveScene == 1, 30));
        GameHost.Wait(3);
        // Skipping saves chapter int.MaxValue, the same value Play.Start gives a returning player,
        // and the guide NPC does not show.
        Assert.Equal(int.MaxValue, DataManager.Instance.TutorialChap);
        Assert.False(UIMainMenu.Instance.uiTutorial.NPC.activeInHierarchy);
    }

    const string Hand = "UIMainMenu/hand/uIButtonHand";

    static void NextMenuLines(int count)
    {
        // Gives each line two seconds and then calls the skip handler to move on.
        for (int i = 0; i < count; i++)
        {
            GameHost.Wait(2);
            GameHost.Call("MainTutorial.OnSkipTextClick");
        }
    }

    /// <summary>Taps the hand on the campaign's map button, starts that map and wins it by playing it.</summary>
    static void WinTheMapTheHandPointsAt(int map)
    {
        GameHost.Tap(Hand);
        GameHost.Wait(2);
        GameHost.Tap("UIMainMenu/uiLevelDetail/BtnStart");
        Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveScene == 2, 30));
        GameHost.Wait(3);
        Assert.Equal(map, GameManager.Instance.CurrentSelectedMap);
        PlayLevel.Win();
        GameHost.Wait(8);
        GameHost.Tap("UIGamePlayController/UIEndGame/UILevelUp/btnLevelUpOk");
        GameHost.Wait(5);
    }

    [Fact]
    public void MenuTutorialGuidesFromTheNameThroughTheFirstMapToTheHerosWeaponSlot()
    {
        // Chapter 1 asks for a name, which moves it to 2. Winning map 0 moves it to 3, and the
        // hero screen's line then takes it to 14.
        Play.Start(1);
        GameHost.Wait(3);
        Assert.True(Play.Shows("uiTutorial/txtDialog = You are safe now, in the camp."));
        NextMenuLines(3);
        GameHost.Type("UIMainMenu/uiTutorial/uiChangeName/InputField", "Hero");
        GameHost.Tap("UIMainMenu/uiTutorial/uiChangeName/btnOk");
        Assert.Equal(2, DataManager.Instance.TutorialChap);
        // After four more lines the hand points at the campaign button.
        NextMenuLines(4);
        GameHost.Tap(Hand);
        GameHost.Wait(2);
        Assert.True(UIMainMenu.Instance.UICampaign.gameObject.activeSelf);
        WinTheMapTheHandPointsAt(0);
        Assert.Equal(3, DataManager.Instance.TutorialChap);
        GameHost.Tap("UIGamePlayController/UIEndGame/Victory/ListButtonVictoryCampain/btnVictoryHome");
        Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveScene == 1, 30));
        NextMenuLines(2);
        GameHost.Tap(Hand);
        GameHost.Wait(3);
        Assert.True(UIMainMenu.Instance.UISelectHero.gameObject.activeSelf);
        NextMenuLines(1);
        // The chapter goes from 3 straight to 14, and the hand stays shown for the next step.
        Assert.Equal(14, DataManager.Instance.TutorialChap);
        Assert.True(UIMainMenu.Instance.uiTutorial.hand.gameObject.activeSelf);
    }

    [Fact]
    public void AtChapter14TheHandEquipsTheNoviceSwordAndLeadsToMap2WhoseVictoryIsChapter15()
    {
        Play.Start(14);
        GameHost.Wait(3);
        GameHost.Tap("UIMainMenu/BottomLeftObject/BtnHero");
        GameHost.Wait(3);
        GameHost.Tap("UIMainMenu/UISelectHero/UIEquipment/Weapon");
        // The two hand taps equip the novice sword in the weapon slot that was opened.
        GameHost.Tap(Hand);
        GameHost.Tap(Hand);
        Assert.Contains(DataManager.Instance.HeroSelected.listEquip, e => e.shortCode == "common_novicesword");
        GameHost.Tap("UIMainMenu/UISelectHero/btnBack");
        GameHost.Wait(3);
        GameHost.Tap(Hand);
        GameHost.Wait(2);
        // The hand now leads to map 1, whose victory is saved as chapter 15.
        WinTheMapTheHandPointsAt(1);
        Assert.Equal(15, DataManager.Instance.TutorialChap);
    }

    [Fact]
    public void AtChapter15TheHandLeadsThroughTheUpgradeMap3AndSkill2ToTheTutorialsEnd()
    {
        Play.Start(15);
        GameHost.Wait(3);
        NextMenuLines(1);
        GameHost.Tap(Hand);
        GameHost.Wait(3);
        NextMenuLines(1);
        // The line on the hero screen moves to 16, and the hand's tap then sends UPGRADE_HERO.
        Assert.Equal(16, DataManager.Instance.TutorialChap);
        GameHost.Tap(Hand);
        Assert.True(Play.Sent("UPGRADE_HERO"));
        GameHost.Tap("UIMainMenu/UISelectHero/btnBack");
        GameHost.Wait(3);
        GameHost.Tap(Hand);
        GameHost.Wait(2);
        // Winning map 2 saves chapter 17. The later hand steps in the menu reach 18 and then 19.
        WinTheMapTheHandPointsAt(2);
        Assert.Equal(17, DataManager.Instance.TutorialChap);
        GameHost.Tap("UIGamePlayController/UIEndGame/Victory/ListButtonVictoryCampain/btnVictoryHome");
        Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveScene == 1, 30));
        GameHost.Wait(3);
        NextMenuLines(1);
        GameHost.Tap(Hand);
        NextMenuLines(1);
        GameHost.Tap(Hand);
        GameHost.Tap(Hand);
        GameHost.Wait(2);
        Assert.Equal(18, DataManager.Instance.TutorialChap);
        GameHost.Tap(Hand);
        NextMenuLines(2);
        GameHost.Tap(Hand);
        GameHost.Tap(Hand);
        GameHost.Wait(2);
        Assert.Equal(19, DataManager.Instance.TutorialChap);
        // The tutorial ends with AsheSkill2 in the second skill-2 slot and the hand hidden.
        Assert.Equal("AsheSkill2", UIMainMenu.Instance.UISelectHero.listSlotSkill2[1].SkillID);
        Assert.False(UIMainMenu.Instance.uiTutorial.hand.gameObject.activeSelf);
    }

    [Fact]
    public void SkippingTheTypingOfAChapter17LineShowsItWithThePlayersName()
    {
        Play.Start(17);
        NextMenuLines(1);
        GameHost.Tap(Hand);
        var dialog = UIMainMenu.Instance.uiTutorial.txtDialog;
        // A length from 1 to 4 means the line is still being typed, so the skip lands mid-line.
        Assert.True(EngineLoop.RunUntil(() => dialog.text.Length > 0 && dialog.text.Length < 5, 5)); // the hero screen's line types
        GameHost.Call("MainTutorial.OnSkipTextClick");
        // Skipping shows the whole line at once, with the default player's name, Tester, in place.
        Assert.Equal("Tester, tap the skills tab.", dialog.text);
    }
}
