/*
 * Checks the main menu against GameSparksServer, whose replies, online state and recorded requests
 * the tests control. Play.Start boots with the default data and Play.StartWithServer with a change
 * to it, then taps, waits and Escape drive the menu. Panels push onto the menu's CurrentUI stack
 * and back pops them, so tests that close a panel check that the stack holds only home.
 */
using GameSparks.Core;
using UnityEngine;
using Xunit;

public class MenuTests
{
    const string Home = "UIMainMenu/BottomLeftObject/";

    static UIMainMenu Menu { get { return UIMainMenu.Instance; } }

    [Fact]
    public void HomeShowsThePlayersFiguresFromTheServer()
    {
        Play.Start();
        // Name, level, gold, diamond and stamina must match the player data served at boot, and
        // the avatar must be its on sprite.
        Assert.True(Play.Shows("txtPlayerName = Tester"));
        Assert.True(Play.Shows("txtPlayerLevel = 1"));
        Assert.True(Play.Shows("txtGold = 1000"));
        Assert.True(Play.Shows("txtDiamond = 50"));
        Assert.True(Play.Shows("txtStamina = 30/30"));
        Assert.Equal("avatar1_on", Menu.PlayerAvatar.sprite.name);
    }

    [Fact]
    public void StaminaTextFollowsTheMinuteCountdown()
    {
        Play.Start();
        // The reply is set before the wait, so the countdown's next request gets 12; 61 s passes
        // the first full minute.
        GameSparksServer.SetReply("UPDATE_STAMINA", "{\"Stamina\":12}");
        GameHost.Wait(61f);
        Assert.True(Play.Shows("txtStamina = 12/30"));
    }

    [Theory]
    [InlineData("BtnHero", "UISelectHero", HOME_PANEL_UI.hero)]
    [InlineData("BtnCampaign", "UICampaign", HOME_PANEL_UI.campaign)]
    [InlineData("BtnInventory", "UIInventory", HOME_PANEL_UI.inventory)]
    [InlineData("BtnShop", "UIShopManager", HOME_PANEL_UI.shop)]
    [InlineData("BtnTransmute", "UITransmute", HOME_PANEL_UI.transmute)]
    [InlineData("BtnAstrology", "UIAstrology", HOME_PANEL_UI.astrology)]
    public void EachPanelOpensFromHomeAndItsBackButtonBringsHomeBack(string button, string panel, HOME_PANEL_UI type)
    {
        Play.Start();
        GameHost.Tap(Home + button);
        GameHost.Wait(1.5f);
        Assert.True(GameHost.Find("UIMainMenu/" + panel).activeSelf);
        Assert.False(Menu.BottomLeftObject.activeSelf);
        // The opened panel must be the top of CurrentUI, and after back only home is left.
        Assert.Equal(type, Menu.CurrentUI.Peek());

        GameHost.Tap("UIMainMenu/" + panel + "/btnBack");
        GameHost.Wait(1.5f);
        Assert.False(GameHost.Find("UIMainMenu/" + panel).activeSelf);
        Assert.True(Menu.BottomLeftObject.activeSelf);
        Assert.Equal(new[] { HOME_PANEL_UI.home }, Menu.CurrentUI.ToArray());
    }

    /// <summary>Boots a player whose hero's upgrade needs a higher level, opens the hero screen and taps Upgrade, which asks
    /// NOT_ENOUGH_LEVEL.</summary>
    static void AskForAHigherLevel()
    {
        // A required level of 99 for the hero's upgrade makes the tap refuse and ask about the
        // level.
        Play.StartWithServer(data => data["GET_ALL_HEROES_OF_PLAYER"]["detailUsingHero"]["required"]["levelHeroRequiredUpgrade"] = 99);
        GameHost.Tap(Home + "BtnHero");
        GameHost.Wait(1.5f);
        GameHost.Tap("UIMainMenu/UISelectHero/btnUpGradeHero");
    }

    [Fact]
    public void YesNoDialogClosesOnNoAndRunsItsActionOnYes()
    {
        AskForAHigherLevel();
        Assert.True(Play.Shows("TxtDialogYesNo = " + Language.GetKey("NOT_ENOUGH_LEVEL")));
        // No only closes the dialog, leaving the campaign shut; Yes runs the dialog's action,
        // which here opens the campaign.
        GameHost.Tap("UIMainMenu/DialogYesNo/btnNo");
        Assert.False(Menu.DialogYesNo.activeSelf);
        Assert.False(Menu.UICampaign.gameObject.activeSelf);

        GameHost.Tap("UIMainMenu/UISelectHero/btnUpGradeHero");
        GameHost.Tap("UIMainMenu/DialogYesNo/btnYes");
        GameHost.Wait(1.5f);
        Assert.False(Menu.DialogYesNo.activeSelf);
        Assert.True(Menu.UICampaign.gameObject.activeSelf);
    }

    [Fact]
    public void LostServerShowsDisconnectAndItsOkGoesBackToLogin()
    {
        AskForAHigherLevel();
        GameSparksServer.Offline = true;
        // One step of the loop must be enough to notice the lost server; the disconnect dialog
        // replaces the yes/no one, and Ok returns to scene 0 within 2 s.
        EngineLoop.Step();
        Assert.True(Play.Shows("TxtDialogOk = " + Language.GetKey("DISCONNECT")));
        Assert.False(Menu.DialogYesNo.activeSelf);
        GameHost.Tap("UIMainMenu/DialogOk/btnOk");
        Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveScene == 0, 2f));
    }

    [Fact]
    public void BackKeyClosesTheDialogFirstThenThePanel()
    {
        AskForAHigherLevel();
        // Escape closes the top-most layer first: the dialog on the first press, the hero panel on
        // the second.
        GameHost.Key("Escape");
        Assert.False(Menu.DialogYesNo.activeSelf);
        Assert.True(Menu.UISelectHero.gameObject.activeSelf);

        GameHost.Key("Escape");
        GameHost.Wait(1.5f);
        Assert.False(Menu.UISelectHero.gameObject.activeSelf);
        Assert.True(Menu.BottomLeftObject.activeSelf);
    }

    [Fact]
    public void FirstRechargeShowsItsPackEquipmentFetchedOnceAndCloses()
    {
        Play.Start();
        Assert.True(Menu.EffectFirstRecharge.activeSelf);
        GameHost.Tap(Home + "BtnFirstRecharge");
        // Opening, closing and opening again must fetch the pack's item once: a single
        // GET_ITEM_BY_SHORTCODE request and one item in the tooltip.
        GameHost.Tap("UIMainMenu/PanelFirstRecharge/BtnCloseFirstRecharge");
        GameHost.Tap(Home + "BtnFirstRecharge");
        Assert.True(Menu.ToolTipFirstRecharge.PanelToolTip.activeSelf);
        Assert.Single(GameSparksServer.Requests.FindAll(r => r.Key == "GET_ITEM_BY_SHORTCODE"));
        Assert.Equal(1, Menu.ToolTipFirstRecharge.Contain.childCount);
        Assert.True(Play.Shows("strName = smallpotion"));

        GameHost.Tap("UIMainMenu/PanelFirstRecharge/BtnCloseFirstRecharge");
        Assert.False(Menu.PanelFirstRecharge.activeSelf);
        Assert.Equal(new[] { HOME_PANEL_UI.home }, Menu.CurrentUI.ToArray());
    }

    [Fact]
    public void OnlyAScreenTwiceAsWideAsHighScalesTheMenuDown()
    {
        int width = Screen.width;
        try
        {
            // Two cases: the screen's own width must leave scale 1, and a width of twice the
            // height must give 0.85 on both the home buttons and the campaign; the finally puts
            // the width back for other tests.
            foreach (var (wide, scale) in new[] { (width, 1f), (2 * Screen.height, 0.85f) })
            {
                Screen.width = wide;
                Play.Start();
                Assert.Equal(new Vector3(scale, scale, scale), Menu.BottomLeftObject.transform.localScale);
                Assert.Equal(new Vector3(scale, scale, scale), Menu.UICampaign.transform.localScale);
            }
        }
        finally { Screen.width = width; }
    }
}
