/*
 * Drives the hero screen through its taps and server replies and checks both what it shows and
 * what it sends. Each test boots the game, optionally with an edited server data file, then opens
 * the screen through OpenHeroScreen. Requests the test stubs, such as the detail of Graves or a
 * failing reply, are set with GameSparksServer before the tap that sends them. Assertions then
 * read recorded requests through Count and Play.Sent, shown text through Play.Shows, and the live
 * UISelectHero, DataManager and GameManager state. Waits after a tap give the stubbed reply and
 * the screen change time to finish.
 */
using System.IO;
using System.Linq;
using GameSparks.Core;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class HeroScreenTests
{
    /// <summary>
    /// Every path below starts from this prefix, and Detail adds the skill detail panel to it.
    /// </summary>
    const string Panel = "UIMainMenu/UISelectHero/";
    const string Detail = Panel + "PanelSkillDetail/";

    /// <summary>
    /// Re-read on each access, so a test always reaches the screen the menu holds at that moment
    /// rather than one captured earlier.
    /// </summary>
    static UISelectHero Hero { get { return UIMainMenu.Instance.UISelectHero; } }

    /// <summary>
    /// Counts every recorded request with this key, so a repeated send counts twice where Play.Sent
    /// would only report that one was made.
    /// </summary>
    static int Count(string key) { return GameSparksServer.Requests.Count(r => r.Key == key); }

    /// <summary>Boots a returning player, the server's data file changed by `server` if given, and opens the hero screen.</summary>
    static void OpenHeroScreen(System.Action<JObject> server = null)
    {
        // With no edit the stock data file is used; otherwise the lambda edits that file's JSON
        // before the game starts.
        if (server == null) Play.Start();
        else Play.StartWithServer(server);
        GameHost.Tap("UIMainMenu/BottomLeftObject/BtnHero");
        // Gives the screen time to open and its first replies time to land before a test starts
        // reading it.
        GameHost.Wait(1.5f);
    }

    // The list buttons are clones of one prefab with one name: the one to tap is found by its place in the list.
    static void TapHero(HERO_TYPE type)
    {
        // FindIndex returns -1 when the type isn't in the list, and the path then ends in "#-1".
        GameHost.Tap(Panel + "ParentListHero/" + Hero.PrefabUiHero.name + "(Clone)#" + Hero.listHero.FindIndex(b => b.type == type));
    }

    // The server's detail of Graves: the stored Ashe reply under Graves' name.
    static void GravesDetailReply(int equiped = 0)
    {
        // The file is read again on each call, so each reply starts from the stored one and
        // earlier edits don't pile up.
        var reply = JObject.Parse(File.ReadAllText(GameSparksServer.DataPath))["GET_DETAIL_HERO"];
        reply["hero"]["shortCode"] = "Graves";
        // Defaults to 0. A later call passes 1 so that, after Use, the reply marks Graves as the
        // hero in use.
        reply["hero"]["attribute"]["equiped"] = equiped;
        reply["hero"]["attribute"]["hero"]["name"] = "Graves";
        GameSparksServer.SetReply("GET_DETAIL_HERO", reply.ToString());
    }

    [Fact]
    public void HeroScreenShowsTheEquippedHeroAndListsUnlockedHeroesBeforeLockedOnes()
    {
        OpenHeroScreen();
        Assert.True(Play.Shows("HeroName = Ashe"));
        Assert.True(Play.Shows("LevelRequireGoldUpgrade = 300"));
        // The hero in use comes first, then the unlocked Graves, then the locked Garen and
        // Invoker.
        Assert.Equal(new[] { HERO_TYPE.Ashe, HERO_TYPE.Graves, HERO_TYPE.Garen, HERO_TYPE.Invoker }, Hero.listHero.Select(b => b.type));
        Assert.True(Hero.listHero[0].Used.gameObject.activeSelf && Hero.listHero[0].bgSelected.gameObject.activeSelf);
        // Use stays hidden for the hero already in use.
        Assert.False(Hero.ButtonUse.activeSelf);
    }

    [Fact]
    public void BrowsingALockedHeroShowsItsLocalDataWithoutUpgradePromoteOrUse()
    {
        OpenHeroScreen();
        TapHero(HERO_TYPE.Garen);
        Assert.True(Play.Shows("HeroName = Garen"));
        Assert.True(Play.Shows("HeroHP = 700"));
        // A locked hero is shown from local data alone, with no detail request.
        Assert.False(Play.Sent("GET_DETAIL_HERO"));
        Assert.False(Hero.btnUpGradeHero.gameObject.activeSelf || Hero.btnPromoteHero.gameObject.activeSelf || Hero.ButtonUse.activeSelf);
        Assert.False(UIEquipment.Instance.iconWeapon.GetComponent<UIButton>().enabled);
    }

    [Fact]
    public void BrowsingAnUnlockedHeroShowsTheServersDetailAndItsEquipment()
    {
        OpenHeroScreen();
        TapHero(HERO_TYPE.Garen);
        // Garen, which is locked, is shown first, so the Graves tap moves from a locked hero to an
        // unlocked one. The stubbed reply must be set before that tap sends its request.
        GravesDetailReply();
        TapHero(HERO_TYPE.Graves);
        GameHost.Wait(0.1f);
        Assert.True(Play.Shows("HeroName = Graves"));
        // Browsing changes the selected hero only; the hero in use stays Ashe until Use is tapped.
        Assert.Equal(HERO_TYPE.Graves, DataManager.Instance.HeroSelected.type);
        Assert.Equal(HERO_TYPE.Ashe, DataManager.Instance.HeroUsed.type);
        Assert.True(Hero.ButtonUse.activeSelf && Hero.btnUpGradeHero.gameObject.activeSelf);
        Assert.True(UIEquipment.Instance.iconWeapon.GetComponent<UIButton>().enabled);
        // Both the loading panel and the connecting flag must be cleared once the reply is
        // handled.
        Assert.False(UIMainMenu.Instance.PanelLoading.activeSelf || DataManager.Instance.isConnectingServer);
    }

    [Fact]
    public void FailedBrowseHidesTheLoadingPanelAndKeepsTheShownHero()
    {
        OpenHeroScreen();
        // Any detail request from here on fails with this error body.
        GameSparksServer.SetError("GET_DETAIL_HERO", "{\"error\":\"timeout\"}");
        TapHero(HERO_TYPE.Graves);
        GameHost.Wait(0.1f);
        // On failure the screen keeps the hero it showed before the tap.
        Assert.True(Play.Shows("HeroName = Ashe"));
        Assert.False(UIMainMenu.Instance.PanelLoading.activeSelf || DataManager.Instance.isConnectingServer);
    }

    [Fact]
    public void UpgradingAHeroShowsItsNewCostsAndTheGoldLeft()
    {
        OpenHeroScreen();
        GameHost.Tap(Panel + "btnUpGradeHero");
        GameHost.Wait(0.1f);
        Assert.Equal(1, Count("UPGRADE_HERO"));
        // Worked numbers: the first upgrade costs 300, so gold goes from 1000 to 700, and the next
        // upgrade is shown at 800.
        Assert.True(Play.Shows("LevelRequireGoldUpgrade = 800"));
        Assert.True(Play.Shows("HeroHP = 530"));
        Assert.Equal(700, GameManager.Instance.gold);
        Assert.True(Play.Shows("UIMainMenu/txtGold = 700"));
        Assert.Equal(2, DataManager.Instance.HeroUsed.levelUpgrade);
    }

    [Fact]
    public void UpgradeWithoutEnoughGoldShowsItsPopupAndSendsNothing()
    {
        OpenHeroScreen();
        GameHost.Tap(Panel + "btnUpGradeHero");
        GameHost.Wait(0.1f);
        // The second tap costs 800 against 700 gold, so it stops at the gold check.
        GameHost.Tap(Panel + "btnUpGradeHero");
        Assert.True(Play.Shows("TxtDialogYesNo = Not enough gold"));
        // Still one: the refused upgrade sent nothing.
        Assert.Equal(1, Count("UPGRADE_HERO"));
        GameHost.Tap("UIMainMenu/DialogYesNo/btnYes");
        GameHost.Wait(1.5f);
        // Yes on the gold popup opens the shop panel.
        Assert.Equal(HOME_PANEL_UI.shop, UIMainMenu.Instance.CurrentUI.Peek());
    }

    [Theory]
    [InlineData("btnUpGradeHero", "levelHeroRequiredUpgrade", 99, "Your level is too low")]
    [InlineData("btnUpGradeHero", "availableRunestone", 0, "Not enough runestones")]
    [InlineData("btnPromoteHero", "availableSoulStone", 0, "Not enough soul stones")]
    [InlineData("btnPromoteHero", "goldRequiredPromote", 0, null)]
    public void UpgradeAndPromoteAreCheckedLocallyBeforeAnythingIsSent(string button, string field, long value, string popup)
    {
        // Only the one required field of the hero in use is overwritten, so each row fails a
        // single check.
        OpenHeroScreen(data => data["GET_ALL_HEROES_OF_PLAYER"]["detailUsingHero"]["required"][field] = value);
        GameHost.Tap(Panel + button);
        GameHost.Wait(0.1f);
        Assert.False(Play.Sent("UPGRADE_HERO") || Play.Sent("PROMOTE_HERO"));
        // The goldRequiredPromote row expects no popup at all, yet still no request, so it ends
        // after this check.
        Assert.Equal(popup != null, UIMainMenu.Instance.DialogYesNo.activeSelf);
        if (popup == null) return;
        Assert.True(Play.Shows("TxtDialogYesNo = " + popup));
        GameHost.Tap("UIMainMenu/DialogYesNo/btnYes");
        GameHost.Wait(1.5f);
        // Yes on these popups opens the campaign panel.
        Assert.Equal(HOME_PANEL_UI.campaign, UIMainMenu.Instance.CurrentUI.Peek());
    }

    [Fact]
    public void PromotingAHeroShowsThePromotionScreenUntilOk()
    {
        OpenHeroScreen();
        GameHost.Tap(Panel + "btnPromoteHero");
        GameHost.Wait(0.1f);
        // The promotion screen shows the old HP of 500 beside the new one of 600, with the new
        // value coloured green.
        Assert.True(Play.Shows("UpdatePromoteDetail/oldOne/HeroHP = 500"));
        Assert.True(Play.Shows("UpdatePromoteDetail/newOne/HeroHP = 600"));
        Assert.Equal(Color.green, Hero.UpdatePromoteDetail.newOne.HeroHP.color);
        Assert.True(Play.Shows("LevelPromote = 2"));
        // Promotion to 2 lights two stars on the first list button, and gold falls from 1000 to
        // 500.
        Assert.Equal(2, Hero.listHero[0].ListStar.Count(s => s.gameObject.activeSelf));
        Assert.Equal(500, GameManager.Instance.gold);
        // Waits before Ok; the check after it expects the promotion screen to close on that tap.
        GameHost.Wait(3f);
        GameHost.Tap(Panel + "UpdatePromoteDetail/btnOk");
        Assert.False(Hero.UpdatePromoteDetail.gameObject.activeSelf);
        Assert.Equal(HOME_PANEL_UI.hero, UIMainMenu.Instance.CurrentUI.Peek());
    }

    [Fact]
    public void UsingAnotherHeroMarksItUsedAndTheScreenOpensOnItNextTime()
    {
        OpenHeroScreen();
        GravesDetailReply();
        TapHero(HERO_TYPE.Graves);
        GameHost.Wait(0.1f);
        GameHost.Tap(Panel + "btnUseHero");
        GameHost.Wait(0.1f);
        Assert.True(Play.Sent("USING_HERO"));
        Assert.Equal(HERO_TYPE.Graves, DataManager.Instance.HeroUsed.type);
        Assert.False(Hero.ButtonUse.activeSelf);
        // After Use the first button (Ashe) loses its used mark and the second (Graves) gains it.
        Assert.Equal(new[] { false, true }, Hero.listHero.Take(2).Select(b => b.Used.gameObject.activeSelf));

        // Set before reopening, so the detail fetched on the next open reports Graves as in use.
        GravesDetailReply(1);
        GameHost.Tap(Panel + "btnBack");
        GameHost.Wait(1.5f);
        GameHost.Tap("UIMainMenu/BottomLeftObject/BtnHero");
        GameHost.Wait(1.5f);
        Assert.True(Play.Shows("HeroName = Graves"));
        // On reopening, the hero in use moves to the front of the list.
        Assert.Equal(HERO_TYPE.Graves, Hero.listHero[0].type);
        Assert.False(Hero.ButtonUse.activeSelf);
    }

    [Fact]
    public void SkillDetailOpensFromItsOptionOrItsSlot()
    {
        OpenHeroScreen();
        GameHost.Tap(Panel + "TabSkill");
        GameHost.Tap(Panel + "PanelSkill/Skill0/buttonInfo");
        GameHost.Wait(0.1f);
        Assert.True(Play.Shows("PanelSkillDetail/NameSkill = AsheSkill1"));
        Assert.True(Play.Shows("nextSkill/NextLevel = Level: 2"));
        Assert.True(Hero.PanelSkillDetail.BtnUpgrade.gameObject.activeSelf && Hero.PanelSkillDetail.BtnUse.gameObject.activeSelf);
        Assert.Equal(HOME_PANEL_UI.popUpDetailSkill, UIMainMenu.Instance.CurrentUI.Peek());

        // Escape closes the detail panel, and the second route opens it from an attribute slot
        // instead.
        GameHost.Key("Escape");
        GameHost.Tap(Panel + "PanelAttribute/Slot3/iconSkill");
        GameHost.Wait(0.1f);
        // Slot3 holds AsheSkill3, so that is the skillID of the latest detail request.
        Assert.Equal("AsheSkill3", GameSparksServer.Requests.Last(r => r.Key == "GET_DETAIL_SKILL").Attributes["skillID"]);
        Assert.True(Hero.PanelSkillDetail.gameObject.activeSelf);
    }

    [Fact]
    public void LearningASkillUnlocksItsOptionAndShowsItsUpgradeAndUse()
    {
        OpenHeroScreen();
        GameHost.Tap(Panel + "TabSkill");
        GameHost.Tap(Panel + "PanelSkill/Skill1/imgLock/buttonUnlock");
        GameHost.Wait(0.1f);
        // One book is needed and one is held, so Learn is offered.
        Assert.True(Play.Shows("BtnLearn/NumberBookUnlock = 1/1"));
        GameHost.Tap(Detail + "BtnLearn");
        GameHost.Wait(0.1f);
        Assert.True(Play.Sent("UNLOCK_SKILL"));
        Assert.True(Play.Shows("Skill1/level/textLevel = 1"));
        // After learning, the second skill's skillLock reads 1, and its level and piece progress
        // start at 1 and 0/10.
        Assert.Equal(1, Hero.listSkill[1].SkillModel.skillLock);
        Assert.True(Play.Shows("progressSkill/NumberItemSkill = 0/10"));
        Assert.False(Hero.PanelSkillDetail.BtnLearn.gameObject.activeSelf);
        Assert.True(Hero.PanelSkillDetail.BtnUse.gameObject.activeSelf);
    }

    [Fact]
    public void UpgradingASkillAfterTheGoldPromptRaisesItsLevelEverywhere()
    {
        OpenHeroScreen();
        GameHost.Tap(Panel + "TabSkill");
        GameHost.Tap(Panel + "PanelSkill/Skill0/buttonInfo");
        GameHost.Wait(0.1f);
        GameHost.Tap(Detail + "BtnUpgrade");
        // The prompt embeds the 100 gold cost in rich-text markup. Yes then leaves 900 of the 1000
        // gold.
        Assert.True(Play.Shows("Upgrade this skill for <color=#FFFF00FF><b>100</b></color> gold?"));
        GameHost.Tap("UIMainMenu/DialogYesNo/btnYes");
        GameHost.Wait(0.1f);
        Assert.True(Play.Sent("UPGRADE_SKILL"));
        Assert.True(Play.Shows("Skill0/level/textLevel = 2"));
        Assert.True(Play.Shows("PanelAttribute/Slot1/LevelSkill = 2"));
        Assert.Equal(900, GameManager.Instance.gold);
        Assert.False(Hero.PanelSkillDetail.gameObject.activeSelf || UIMainMenu.Instance.DialogYesNo.activeSelf);
    }

    [Fact]
    public void SkillUpgradeWithoutPiecesDoesNothingAndWithoutGoldShowsThePopup()
    {
        // With only 50 gold, the 100 gold skill upgrade must fail its gold check.
        OpenHeroScreen(data => data["LOAD_DATA_PLAYER"]["player_Data"]["Gold"] = 50);
        GameHost.Tap(Panel + "TabSkill");
        var reply = JObject.Parse(File.ReadAllText(GameSparksServer.DataPath))["GET_DETAIL_SKILL"];
        // Asks for 5 pieces, which the reply's holder lacks, so Upgrade stops before any gold
        // prompt.
        reply["requirePiece"] = 5;
        GameSparksServer.SetReply("GET_DETAIL_SKILL", reply.ToString());
        GameHost.Tap(Panel + "PanelSkill/Skill0/buttonInfo");
        GameHost.Wait(0.1f);
        GameHost.Tap(Detail + "BtnUpgrade");
        Assert.False(UIMainMenu.Instance.DialogYesNo.activeSelf);

        // Clears the override so the stock detail is used again, and closes the panel through its
        // hide method before reopening.
        GameSparksServer.SetReply("GET_DETAIL_SKILL", null);
        GameHost.Call("ShowInforSkill.OnHide");
        GameHost.Tap(Panel + "PanelSkill/Skill0/buttonInfo");
        GameHost.Wait(0.1f);
        GameHost.Tap(Detail + "BtnUpgrade");
        GameHost.Tap("UIMainMenu/DialogYesNo/btnYes");
        // The cost of 100 exceeds the 50 gold held, so Yes leads to the gold popup and no upgrade
        // is sent.
        Assert.True(Play.Shows("TxtDialogYesNo = Not enough gold"));
        Assert.False(Play.Sent("UPGRADE_SKILL"));
    }

    [Fact]
    public void UsingASkillThenTappingASlotPutsItThere()
    {
        OpenHeroScreen();
        GameHost.Tap(Panel + "TabSkill");
        GameHost.Tap(Panel + "PanelSkill/Skill1/imgLock/buttonUnlock");
        GameHost.Wait(0.1f);
        GameHost.Tap(Detail + "BtnLearn");
        GameHost.Wait(0.1f);
        GameHost.Tap(Detail + "BtnUse");
        // Use only arms a pick; the skill is placed by the next slot tap.
        Assert.True(Hero.IsClickUseSkill);
        GameHost.Tap(Panel + "PanelSkill/Slot1/iconSkill");
        GameHost.Wait(0.1f);
        // Single requires exactly one pick request, so a duplicate send fails the test.
        var pick = GameSparksServer.Requests.Single(r => r.Key == "PICK_SLOT_SKILL");
        Assert.Equal("AsheSkill2", pick.Attributes["skillID"]);
        // Slot1 on screen is index 0 of listSlotSkill.
        Assert.Equal("AsheSkill2", Hero.listSlotSkill[0].SkillID);
        // The used mark moves to the placed skill and leaves the first one.
        Assert.True(Hero.listSkill[1].used.activeSelf);
        Assert.False(Hero.listSkill[0].used.activeSelf);
    }
}
