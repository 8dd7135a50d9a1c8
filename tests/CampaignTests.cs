/*
 * Checks the campaign screen opened from the menu: the chapter pages and their map buttons, a
 * map's detail panel, starting a map, and the ways a start or a tap can be refused. OpenCampaign
 * boots the default player and opens the screen before every test. Map is the path prefix of
 * chapter 1's buttons, which are named by map index, so Map + "1" is map 1.
 */
using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CampaignTests
{
    const string Chapters = "UIMainMenu/UICampaign/Chapters";
    const string Map = Chapters + "/panel/Chapter1/";

    static void OpenCampaign()
    {
        Play.Start();
        GameHost.Tap("UIMainMenu/BottomLeftObject/BtnCampaign");
        GameHost.Wait(2);
    }

    static string Chapter() { return UIMainMenu.Instance.UICampaign.txtChapterName.text; }

    [Fact]
    public void TheCampaignListsTheMapsWithTheirLockAndStarsAndPagesByChapter()
    {
        OpenCampaign();
        // Map 0 is won with its second star lit, map 1 shows its effect and map 3 is locked.
        var won = GameHost.Find(Map + "0").GetComponent<BtnSelectMap>();
        Assert.Equal("1-1", won.GetComponentInChildren<Text>().text);
        Assert.Same(UICampaign.Instance.StarOn, won.star2.GetComponent<Image>().sprite);
        Assert.True(GameHost.Find(Map + "1").GetComponent<BtnSelectMap>().effect.activeSelf);
        Assert.True(GameHost.Find(Map + "3").GetComponent<BtnSelectMap>().objectLocked.activeSelf);
        Assert.Equal("Chapter 1", Chapter());

        // A drag of -400 on x pages to chapter 2; btnPrev pages back, and the panel settles within
        // 50 of x = 0.
        GameHost.Drag(Chapters, -400, 0, 0.5f);
        GameHost.Wait(2);
        Assert.Equal("Chapter 2", Chapter());
        GameHost.Tap(Chapters + "/btnPrev");
        GameHost.Wait(2);
        Assert.Equal("Chapter 1", Chapter());
        Assert.InRange(((RectTransform)GameHost.Find(Chapters + "/panel").transform).anchoredPosition.x, -50, 50);
    }

    [Fact]
    public void AMapsDetailShowsItsEnemiesDropsAndTheFirstWinBonusUntilWonThenTheBasicOne()
    {
        OpenCampaign();
        var detail = UIMainMenu.Instance.uiLevelDetail;
        GameHost.Tap(Map + "1");
        Assert.Equal("lv2_NAME", detail.LevelName.text);
        // The cost of 5 is what the start test below sends as -5.
        Assert.Equal("5", detail.TxtStaminaCost.text);
        Assert.Equal(2, detail.ListMonsterContain.transform.childCount);
        Assert.Equal(2, detail.ListDropItemContain.transform.childCount); // gold_50 is not shown
        Assert.Equal(2, detail.ListBonusItemContain.transform.childCount); // first win: gold_200, smallpotion_2

        GameHost.Tap("UIMainMenu/uiLevelDetail/BtnClose");
        // BtnClose hides the panel, and the next map's tap refills it.
        Assert.False(detail.gameObject.activeSelf);
        GameHost.Tap(Map + "0");
        Assert.Equal(1, detail.ListBonusItemContain.transform.childCount); // won: gold_100
    }

    [Fact]
    public void StartSpendsTheStaminaAndLoadsTheLevelWithTheHeroInUseAndThatMap()
    {
        OpenCampaign();
        GameHost.Tap(Map + "1");
        GameHost.Tap("UIMainMenu/uiLevelDetail/BtnStart");
        Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveScene == 2, 30));
        // Starting map 1 sends a stamina change of -5 and leaves 25 of the 30 energy the refusal
        // test keeps.
        Assert.Equal(-5, System.Convert.ToInt32(GameSparksServer.Requests.Find(r => r.Key == "UPDATE_STAMINA").Attributes["stamina"]));
        Assert.Equal(25, DataManager.Instance.PlayerData.Energy.get());
        Assert.Equal(1, GameManager.Instance.CurrentSelectedMap);
        Assert.Equal("Ashe", DataManager.Instance.CurrentHero.name);
        Assert.Equal("1_Map2", DataManager.Instance.CurrentMap.name);
    }

    [Theory]
    [InlineData("NOT_ENOUGH_STAMINA")]
    [InlineData("timeout")]
    public void AStartTheServerRefusesLoadsNoLevelAndShowsWhy(string error)
    {
        OpenCampaign();
        // UPDATE_STAMINA is set to fail with the given error before the start.
        GameSparksServer.SetError("UPDATE_STAMINA", "{\"error\":\"" + error + "\"}");
        GameHost.Tap(Map + "1");
        GameHost.Tap("UIMainMenu/uiLevelDetail/BtnStart");
        GameHost.Wait(3);
        // Either error loads no level, leaves the energy at 30 and clears isBtnStartClick.
        Assert.Equal(1, EngineLoop.ActiveScene);
        Assert.Equal(30, DataManager.Instance.PlayerData.Energy.get());
        Assert.False(UIMainMenu.Instance.uiLevelDetail.isBtnStartClick);
        if (error == "timeout")
        {
            // A timeout shows the disconnect dialog with an OK button, and the test ends there.
            Assert.Equal(Language.GetKey("DISCONNECT"), UIMainMenu.Instance.TxtDialogOk.text);
            return;
        }
        Assert.Equal(Language.GetKey("NOT_ENOUGH_STAMINA"), UIMainMenu.Instance.TxtDialogYesNo.text);
        // NOT_ENOUGH_STAMINA asks yes or no, and yes opens the shop on its IAP tab.
        GameHost.Tap("UIMainMenu/DialogYesNo/btnYes");
        GameHost.Wait(2);
        Assert.True(UIMainMenu.Instance.UIShopManager.gameObject.activeSelf);
        Assert.Equal(TYPE_SHOP.TYPE_IAP, UIMainMenu.Instance.CurrentTypeShop);
    }

    [Fact]
    public void ALockedMapOpensNothingAndOffLineAMapShowsTheDisconnectDialog()
    {
        OpenCampaign();
        GameHost.Tap(Map + "3");
        // Tapping a locked map opens no detail.
        Assert.False(UIMainMenu.Instance.uiLevelDetail.gameObject.activeSelf);

        GameSparksServer.Offline = true;
        GameHost.Wait(1);
        // Offline even the won map 0 opens no detail, and the disconnect dialog shows instead.
        GameHost.Tap(Map + "0");
        Assert.False(UIMainMenu.Instance.uiLevelDetail.gameObject.activeSelf);
        Assert.Equal(Language.GetKey("DISCONNECT"), UIMainMenu.Instance.TxtDialogOk.text);
    }
}
