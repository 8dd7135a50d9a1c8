/*
 * Exercises the transmute panel through the host on the default player. Tests filter the item list
 * by type, stack and class tabs, and check notification badges on items whose materials are held.
 * They select an item, apply the transmute, and follow the cooldown that follows. They also open
 * the material detail, which leads to a campaign map or to the shop. Server replies come from the
 * default data unless a test swaps one with SetReply and restores it by passing null.
 */
using System.Linq;
using GameSparks.Core;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class TransmuteTests
{
    /// <summary>
    /// Path prefix for the panel's children, as GameHost.Tap and Find take them.
    /// </summary>
    const string Panel = "UIMainMenu/UITransmute/";

    static UITransmute OpenTransmute()
    {
        Play.Start();
        GameHost.Tap("UIMainMenu/BottomLeftObject/BtnTransmute");
        GameHost.Wait(2);
        return UITransmute.Instance;
    }

    /// <summary>
    /// Names of the active list items in list order, so the asserts check both the filter and the
    /// order.
    /// </summary>
    static string[] Listed(UITransmute t)
    {
        return t.ListItemNormal.Where(i => i.gameObject.activeSelf).Select(i => i.name).ToArray();
    }

    /// <summary>
    /// True when the notification child of the UIButton at that path is active.
    /// </summary>
    static bool Badge(string path) { return GameHost.Find(Panel + path).GetComponent<UIButton>().notification.activeSelf; }

    /// <summary>
    /// Calls the click handler with an event that has no event system, then steps one frame so its
    /// effects are in place before the asserts.
    /// </summary>
    static void Press(UIButton button)
    {
        button.OnPointerClick(new PointerEventData(null));
        EngineLoop.Step();
    }

    [Fact]
    public void TheListFiltersByTypeStackAndClassAndBadgesTheItemsWhoseMaterialsAreHeld()
    {
        var t = OpenTransmute();
        // The default filter lists only the two novice weapons. The bow is badged because its
        // materials are held, as the next test shows with 3 of 2 and 3 of 3.
        Assert.Equal(new[] { "common_novicebow", "common_novicesword" }, Listed(t));
        Assert.True(Badge("NormalTransmuteParent/common_novicebow"));
        Assert.False(Badge("NormalTransmuteParent/common_novicesword"));
        // A badge also shows on every tab that leads to a badged item, and not on the tabs that do
        // not.
        Assert.True(Badge("Equipment") && Badge("ListButtonNormalStack/Weapon") && Badge("Book") && Badge("ListButtonNormal/Archer"));
        Assert.False(Badge("ListButtonNormalStack/Helmet") || Badge("ListButtonNormal/Mage"));

        // Each tab narrows the list: Helmet keeps one item, Book keeps two, and Mage keeps one of
        // those.
        GameHost.Tap(Panel + "ListButtonNormalStack/Helmet");
        Assert.Equal(new[] { "common_novicehelmet" }, Listed(t));
        GameHost.Tap(Panel + "Book");
        Assert.Equal(new[] { "common_bookarcher", "common_bookmage" }, Listed(t));
        GameHost.Tap(Panel + "ListButtonNormal/Mage");
        Assert.Equal(new[] { "common_bookmage" }, Listed(t));
    }

    [Fact]
    public void TheAllClassOfAManyBookListGrowsTheScrollAreaToHoldThemAll()
    {
        Play.StartWithServer(data =>
        {
            // Clones the fourth item twenty times under new short codes. The Book tab then lists
            // 22, so the clones count as books.
            var items = (Newtonsoft.Json.Linq.JArray)data["GET_LIST_TRANSMUTE"]["items"];
            for (int i = 0; i < 20; i++)
            {
                var book = items[3].DeepClone();
                book["shortCode"] = "common_book" + i;
                items.Add(book);
            }
        });
        GameHost.Tap("UIMainMenu/BottomLeftObject/BtnTransmute");
        GameHost.Wait(2);
        GameHost.Tap(Panel + "Book");
        GameHost.Tap(Panel + "ListButtonNormal/All");
        // Two books from the default data plus the twenty clones give 22; at four to a row that
        // needs six rows.
        Assert.Equal(22, Listed(UITransmute.Instance).Length);
        Assert.Equal(900, UITransmute.Instance.NormalTransmuteParent.GetComponent<RectTransform>().sizeDelta.y); // six rows of four
    }

    [Fact]
    public void SelectingAnItemShowsItsMaterialsHeldAndNeededAndItsTooltip()
    {
        var t = OpenTransmute();
        GameHost.Tap(Panel + "NormalTransmuteParent/common_novicebow");
        GameHost.Wait(0.5f);
        // The bow costs 100 gold and needs two materials: held 3 of 2 and 3 of 3. The third slot
        // is hidden, and white text means enough is held.
        Assert.Equal("100", t.txtGold.text);
        Assert.Equal(new[] { "3", "/2", "3", "/3" }, new[] { t.ListCurrentItems[0].text, t.ListMaxItems[0].text, t.ListCurrentItems[1].text, t.ListMaxItems[1].text });
        Assert.False(t.ListCurrentItems[2].gameObject.activeSelf);
        Assert.Equal(Color.white, t.ListCurrentItems[0].color);
        Assert.True(t.btnApply.enabled);

        // Tapping the centre item opens its tooltip with the item's name.
        GameHost.Tap(Panel + "DetailCenterItem");
        Assert.True(t.tooltipTransmuteItemCenter.gameObject.activeInHierarchy);
        Assert.Equal("common_novicebow", t.tooltipTransmuteItemCenter.strName.text);
    }

    [Fact]
    public void TransmutingSpendsGoldAndMaterialsShowsTheNewItemAndRunsTheCooldownWhichResetEnds()
    {
        var t = OpenTransmute();
        GameHost.Tap(Panel + "NormalTransmuteParent/common_novicebow");
        GameHost.Wait(0.5f);
        GameHost.Tap(Panel + "btnApply");
        GameHost.Wait(2);
        // Gold goes from 1000 to 900, and the materials drop by what was needed, 3-2=1 and 3-3=0.
        Assert.True(Play.Shows("UIMainMenu/txtGold = 900"));
        Assert.Equal(new[] { "1", "0" }, new[] { t.ListCurrentItems[0].text, t.ListCurrentItems[1].text });
        Assert.True(t.UITransmuteItemDetail.gameObject.activeSelf && t.EffectSucces.gameObject.activeSelf);
        Assert.Equal("common_novicebow", t.UITransmuteItemDetail.strName.text);
        Assert.True(t.ModeNormal.activeSelf);
        // Read two seconds into the cooldown, so it shows 00:58.
        Assert.Equal("00:58", t.CoolDownTime.text);
        // With materials now short, the bow and Equipment badges go away, while Book keeps its
        // badge.
        Assert.False(Badge("NormalTransmuteParent/common_novicebow") || Badge("Equipment"));
        Assert.True(Badge("Book"));

        GameHost.Tap(Panel + "UITransmuteItemDetail/btnOk");
        // Resetting sends DELETE_COOLDOWN and costs 5 diamonds, 50 to 45, and the timer shows
        // 00:00.
        GameHost.Tap(Panel + "ModeNormal/btnResetTime");
        GameHost.Wait(0.5f);
        Assert.True(Play.Sent("DELETE_COOLDOWN"));
        Assert.False(t.ModeNormal.activeSelf);
        Assert.Equal("00:00", t.CoolDownTime.text);
        Assert.True(Play.Shows("UIMainMenu/txtDiamond = 45"));
    }

    [Fact]
    public void TheNewItemsSetNameShowsAfterAnItemWithoutASet()
    {
        var t = OpenTransmute();
        // Takes the default reply and drops its set name, so only the first round's result has no
        // set.
        var noSet = JObject.Parse(System.IO.File.ReadAllText(GameSparksServer.DataPath))["GET_MATERIAL_TRANSMUTE"];
        ((JObject)noSet["item"]).Remove("setname");
        GameSparksServer.SetReply("GET_MATERIAL_TRANSMUTE", noSet.ToString());
        // The second round must show the name again after the first round hid it.
        for (int round = 0; round < 2; round++)
        {
            GameHost.Tap(Panel + "NormalTransmuteParent/common_novicebow");
            GameHost.Wait(0.5f);
            GameHost.Tap(Panel + "btnApply");
            GameHost.Wait(2);
            Assert.Equal(round == 1, t.UITransmuteItemDetail.SetName.gameObject.activeInHierarchy);
            GameHost.Tap(Panel + "UITransmuteItemDetail/btnOk");
            // Ends the cooldown, so the second round starts with no cooldown running.
            GameHost.Tap(Panel + "ModeNormal/btnResetTime");
            GameHost.Wait(0.5f);
            // Null restores the default reply, set name included, for the second round.
            GameSparksServer.SetReply("GET_MATERIAL_TRANSMUTE", null);
        }
        Assert.Equal("EQUIP_SET_novice", t.UITransmuteItemDetail.SetName.text);
    }

    [Fact]
    public void TheCooldownEndsByItselfWhenItsTimeIsUp()
    {
        var t = OpenTransmute();
        GameHost.Tap(Panel + "NormalTransmuteParent/common_novicebow");
        GameHost.Wait(0.5f);
        GameHost.Tap(Panel + "btnApply");
        // Waiting past the cooldown ends it without a reset.
        GameHost.Wait(61);
        Assert.False(t.ModeNormal.activeSelf);
        Assert.Equal("00:00", t.CoolDownTime.text);
    }

    [Fact]
    public void AnItemWhoseMaterialsAreNotHeldShowsThemRedAndTheApplyButtonRefuses()
    {
        var t = OpenTransmute();
        // A scripted material reply for the sword. Its first material shows red and its second
        // white, and apply then sends no APPLY_TRANSMUTE.
        GameSparksServer.SetReply("GET_MATERIAL_TRANSMUTE", "{\"materials\":[{\"type\":\"common_ironore\",\"number\":\"1\"},"
            + "{\"type\":\"leather\",\"number\":\"3\"}],\"flag\":0,\"item\":{\"shortCode\":\"common_novicesword\"}}");
        GameHost.Tap(Panel + "NormalTransmuteParent/common_novicesword");
        GameHost.Wait(0.5f);
        Assert.Equal(Color.red, t.ListCurrentItems[0].color);
        Assert.Equal(Color.white, t.ListCurrentItems[1].color);
        GameHost.Tap(Panel + "btnApply");
        GameHost.Wait(0.5f);
        Assert.False(Play.Sent("APPLY_TRANSMUTE"));
    }

    [Fact]
    public void AMaterialShowsTheMapsItDropsOnAndOneLeadsToThatMapInTheCampaign()
    {
        var t = OpenTransmute();
        GameHost.Tap(Panel + "NormalTransmuteParent/common_novicebow");
        GameHost.Wait(0.5f);
        // Piece0 is the first material slot. Its tap asks the server which maps drop
        // common_ironore.
        GameHost.Tap(Panel + "Piece0");
        GameHost.Wait(0.5f);
        Assert.Equal("common_ironore", GameSparksServer.Requests.Last(r => r.Key == "GET_MAP_DROP_MATERIAL").Attributes["shortCode"]);
        var md = t.materialDetail;
        Assert.True(md.gameObject.activeInHierarchy);
        // One tab per chapter holding a drop map, and a shop link because the material is also
        // sold.
        Assert.Equal(new[] { "Chapter 1", "Chapter 2" }, md.listMDContainTabs.Select(c => c.Name.text).ToArray());
        Assert.True(md.shopNavigate.activeSelf);

        Press(md.listMDContainTabs[0].button);
        var rows = md.listMDContainTabs[0].listItem;
        // Rows list the later map first. Row 1-2 leads to selected map 1, so map indexes start at
        // 0.
        Assert.Equal(new[] { "1-2: lv2_NAME", "1-1: lv1_NAME" }, rows.Select(r => r.Name.text).ToArray());
        Assert.False(md.listMDContainTabs[1].listItem[0].button.gameObject.activeSelf); // map 12 is locked
        Press(rows[0].button);
        GameHost.Wait(2);
        // The row closes the transmute panel and opens the campaign on that chapter with the map
        // selected.
        Assert.False(t.gameObject.activeSelf);
        Assert.True(UIMainMenu.Instance.UICampaign.gameObject.activeSelf);
        Assert.Equal(1, GameManager.Instance.CurrentSelectedMap);
        Assert.Equal("Chapter 1", UIMainMenu.Instance.UICampaign.txtChapterName.text);
    }

    [Fact]
    public void AMaterialsShopLinkOpensTheShopOnItAndAsksToBuyItAndAMaterialWithNoSourceSaysComingSoon()
    {
        var t = OpenTransmute();
        GameHost.Tap(Panel + "NormalTransmuteParent/common_novicebow");
        GameHost.Wait(0.5f);
        // A source with no shop and no maps gives "coming soon" and hides the shop link.
        GameSparksServer.SetReply("GET_MAP_DROP_MATERIAL", "{\"source\":{\"shop\":null,\"map\":[]}}");
        GameHost.Tap(Panel + "Piece1");
        GameHost.Wait(0.5f);
        Assert.False(t.materialDetail.shopNavigate.activeSelf);
        Assert.True(t.materialDetail.comingSoon.activeSelf);

        // Null restores the default reply before Piece0 is tapped.
        GameSparksServer.SetReply("GET_MAP_DROP_MATERIAL", null);
        GameHost.Tap(Panel + "Piece0");
        GameHost.Wait(0.5f);
        Assert.False(t.materialDetail.comingSoon.activeSelf);
        GameHost.Tap(Panel + "panelToolTip/materialDetail/shopNavigate/goShop");
        GameHost.Wait(3);
        // The shop link opens the material tab with ironore selected and asks right away to buy it
        // for 200 gold.
        Assert.True(UIMainMenu.Instance.UIShopManager.gameObject.activeSelf);
        Assert.Equal(TYPE_SHOP.TYPE_MATERIAL, UIMainMenu.Instance.CurrentTypeShop);
        Assert.Equal("common_ironore", UIMainMenu.Instance.UIShopManager.NameDetail.text);
        Assert.Equal("Buy common_ironore for 200 gold?", UIMainMenu.Instance.TxtDialogYesNo.text);
        GameHost.Tap("UIMainMenu/DialogYesNo/btnYes");
        // Yes buys one, and gold goes from 1000 to 800.
        Assert.Equal("1", GameSparksServer.Requests.Last().Attributes["number"].ToString());
        Assert.Equal(800, DataManager.Instance.GetPlayerGold());
    }
}
