/*
 * Checks the inventory screen's tabs, item descriptions, selling and chest opening, and the
 * equipment picker and drop tooltips that read the same player items. Tests boot the game,
 * optionally with an edited server data file, then open a screen and drive it by taps, typed text
 * and key presses. Results are read from recorded requests through Last, from UI text through Text
 * and Play.Shows, and from DataManager's inventory and gold. OpenHeroWearing builds matching
 * worn-equipment lists in two server replies before the hero screen loads, so the equipment tests
 * start from a known set.
 */
using System.Linq;
using GameSparks.Core;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InventoryTests
{
    /// <summary>
    /// Waits two seconds after the tap so the inventory reply has landed, then returns the screen
    /// the menu holds.
    /// </summary>
    static UIInventory OpenInventory()
    {
        Play.Start();
        GameHost.Tap("UIMainMenu/BottomLeftObject/BtnInventory");
        GameHost.Wait(2);
        return UIMainMenu.Instance.UIInventory;
    }

    /// <summary>
    /// Throws if the path has no Text component, which fails the test at that read.
    /// </summary>
    static string Text(string path) { return GameHost.Find(path).GetComponent<Text>().text; }

    /// <summary>
    /// Enumerable.Last throws when no request has the key, so a request that was never sent fails
    /// the test here.
    /// </summary>
    static GameSparksServer.Request Last(string key) { return GameSparksServer.Requests.Last(r => r.Key == key); }

    [Fact]
    public void TheTabsListTheirItemsAndAClickShowsTheItemsDetail()
    {
        var inventory = OpenInventory();
        // The first tab opens with its first item, the small potion, selected.
        Assert.Equal("smallpotion", Text("UIMainMenu/UIInventory/ItemName"));
        GameHost.Tap("UIMainMenu/UIInventory/1");
        Assert.Equal("uncommon_chestcopper", Text("UIMainMenu/UIInventory/ItemName"));
        // A chest in the second tab offers the open-chest button.
        Assert.True(GameHost.Find("UIMainMenu/UIInventory/BtnOpenChest").activeSelf);
        GameHost.Tap("UIMainMenu/UIInventory/2");
        var items = inventory.GetComponentsInChildren<ItemInventory>();
        // The equipment tab lists the bow before the armor, so items[1] below is the armor.
        Assert.Equal(new[] { "common_novicebow", "common_novicearmor" }, items.Select(i => i.ItemInventortParameter.shortCode));
        GameHost.Tap(items[1].gameObject);
        // The description lists stats one per line, ending with the set line, before whatever
        // follows it.
        Assert.StartsWith("common_novicearmor_DES\nDef: +2\nHP: +50\nSet: EQUIP_SET_novice\n", Text("UIMainMenu/UIInventory/ItemDescription"));
    }

    [Fact]
    public void TheSpeedLineEndsBeforeTheSetLine()
    {
        Play.Start();
        var reply = JObject.Parse(System.IO.File.ReadAllText(GameSparksServer.DataPath))["INVENTORY"];
        reply["inventory"][0]["item"]["Speed"] = 1; // the novice bow, the first of the equipment tab
        GameSparksServer.SetReply("INVENTORY", reply.ToString());
        GameHost.Tap("UIMainMenu/BottomLeftObject/BtnInventory");
        GameHost.Wait(2);
        GameHost.Tap("UIMainMenu/UIInventory/2");
        // The Speed line must end in a newline before the Set line begins.
        Assert.Contains("Speed: +1\nSet: EQUIP_SET_novice\n", Text("UIMainMenu/UIInventory/ItemDescription"));
    }

    [Fact]
    public void SellingTwoPotionsAddsTheirGoldAndLowersTheCount()
    {
        OpenInventory();
        GameHost.Tap("UIMainMenu/UIInventory/BtnSell");
        GameHost.Tap("UIMainMenu/UIInventory/PanelSellItem/BtnNext");
        GameHost.Tap("UIMainMenu/UIInventory/PanelSellItem/BtnSell");
        // A sale is sent as a negative count: two potions leave the inventory.
        Assert.Equal("-2", Last("SELL_BUY_ITEM").Attributes["number"].ToString());
        // Worked numbers: potions sell at 5 each (15 for 3 below), so 1000 + 2 × 5 = 1010.
        Assert.Equal(1010, DataManager.Instance.GetPlayerGold());
        Assert.Equal("1010", Text("UIMainMenu/txtGold"));
        // Three potions less the two sold leaves one, and the label of 3 is gone.
        Assert.Equal(1, DataManager.Instance.ListItemInventory.Single(i => i.shortCode == "smallpotion").number);
        Assert.True(Play.Shows("ItemLabel = 1") && !Play.Shows("ItemLabel = 3"));
    }

    [Fact]
    public void TheSellPanelOffersNoMoreThanThePlayerHolds()
    {
        OpenInventory();
        GameHost.Tap("UIMainMenu/UIInventory/BtnSell");
        // Four Next taps from the start still stop at the three potions held.
        for (int i = 0; i < 4; i++) GameHost.Tap("UIMainMenu/UIInventory/PanelSellItem/BtnNext");
        Assert.Equal("3", GameHost.Find("UIMainMenu/UIInventory/PanelSellItem/Number").GetComponent<InputField>().text);
        // A typed 9 is clamped back to the 3 held.
        GameHost.Type("UIMainMenu/UIInventory/PanelSellItem/Number", "9");
        Assert.Equal("3", GameHost.Find("UIMainMenu/UIInventory/PanelSellItem/Number").GetComponent<InputField>().text);
        // 3 potions × 5 gold = 15.
        Assert.Equal("15", Text("UIMainMenu/UIInventory/PanelSellItem/txtPrice"));
    }

    [Fact]
    public void AClearedSellFieldShowsOneAndALargeSaleSendsItsFullPrice()
    {
        Play.StartWithServer(data => data["INVENTORY"]["inventory"][2]["item"]["sellGold"] = 3337); // the three small potions
        GameHost.Tap("UIMainMenu/BottomLeftObject/BtnInventory");
        GameHost.Wait(2);
        GameHost.Tap("UIMainMenu/UIInventory/BtnSell");
        const string Number = "UIMainMenu/UIInventory/PanelSellItem/Number";
        // An emptied field is refilled with 1.
        GameHost.Type(Number, "");
        Assert.Equal("1", GameHost.Find(Number).GetComponent<InputField>().text);
        GameHost.Type(Number, "3");
        // 3 × 3337 = 10011, shown shortened as 10.01K while the request carries the full 10011.
        Assert.Equal("10.01K", Text("UIMainMenu/UIInventory/PanelSellItem/txtPrice"));
        GameHost.Tap("UIMainMenu/UIInventory/PanelSellItem/BtnSell");
        Assert.Equal(10011L, System.Convert.ToInt64(Last("SELL_BUY_ITEM").Attributes["gold"]));
    }

    [Fact]
    public void TheChestPanelOffersNoMoreChestsThanThereAreKeysAndKeepsTheNumberTyped()
    {
        // Sets the counts of two inventory entries to five and two, so keys rather than chests
        // limit what can be opened.
        Play.StartWithServer(data => { data["INVENTORY"]["inventory"][3]["number"] = 5; data["INVENTORY"]["inventory"][4]["number"] = 2; });
        GameHost.Tap("UIMainMenu/BottomLeftObject/BtnInventory");
        GameHost.Wait(2);
        GameHost.Tap("UIMainMenu/UIInventory/1");
        GameHost.Tap("UIMainMenu/UIInventory/BtnOpenChest");
        const string Number = "UIMainMenu/UIInventory/PanelConfirmOpenChest/Number";
        string Typed() { return GameHost.Find(Number).GetComponent<InputField>().text; }
        GameHost.Type(Number, "");
        // Unlike the sell panel, an emptied chest field shows 0.
        Assert.Equal("0", Typed());
        GameHost.Type(Number, "4"); // five chests, two keys
        // A typed 4 is clamped to the 2 keys.
        Assert.Equal("2", Typed());
        GameHost.Type(Number, "1");
        // Running the check again on a valid 1 leaves it unchanged.
        GameHost.Call("PanelUseChest.CheckInputText");
        Assert.Equal("1", Typed());
        GameHost.Tap("UIMainMenu/UIInventory/PanelConfirmOpenChest/BtnConfirm");
        Assert.Equal(1, System.Convert.ToInt32(Last("OPEN_CHEST").Attributes["number"]));
    }

    [Fact]
    public void OpeningTheChestWithItsKeyUsesBothAndListsTheDropsAnewEachTime()
    {
        OpenInventory();
        for (int round = 1; round <= 2; round++) // the reward's confirm reloads the inventory, the server's holding both again
        {
            GameHost.Tap("UIMainMenu/UIInventory/1");
            GameHost.Tap("UIMainMenu/UIInventory/BtnOpenChest");
            GameHost.Tap("UIMainMenu/UIInventory/PanelConfirmOpenChest/BtnConfirm");
            GameHost.Key("Escape"); // nothing closes while the chest opens
            var sent = Last("OPEN_CHEST").Attributes;
            Assert.Equal("uncommon_copperkey", sent["keyCode"]);
            Assert.Equal("uncommon_chestcopper", sent["chestCode"]);
            // Both the chest and the key leave the local inventory as soon as the request is made.
            Assert.DoesNotContain(DataManager.Instance.ListItemInventory, i => i.shortCode.StartsWith("uncommon_"));
            // Waits for the opening to finish before the reward panel is read.
            GameHost.Wait(5);
            Assert.True(UIMainMenu.Instance.PanelReward.gameObject.activeSelf && UIMainMenu.Instance.UIInventory.gameObject.activeSelf);
            // Exactly one dropped item is listed each round, so the second round's list doesn't
            // keep the first round's entry.
            Assert.Single(UIMainMenu.Instance.PanelReward.Content.GetComponentsInChildren<VictoryUIItem>());
            GameHost.Tap("UIMainMenu/PanelReward/BtnConfirm");
            Assert.False(UIMainMenu.Instance.PanelReward.gameObject.activeSelf);
            // One inventory request from the first open, plus one for each confirm so far.
            Assert.Equal(round + 1, GameSparksServer.Requests.Count(r => r.Key == "INVENTORY"));
        }
        // After both rounds the inventory is still the current panel.
        Assert.Equal(HOME_PANEL_UI.inventory, UIMainMenu.Instance.CurrentUI.Peek());
    }

    [Fact]
    public void TheVideoOpensTheCopperChestWithoutAKey()
    {
        OpenInventory();
        GameHost.Tap("UIMainMenu/UIInventory/1");
        GameHost.Tap("UIMainMenu/UIInventory/BtnVideo");
        var sent = Last("OPEN_CHEST").Attributes;
        Assert.Equal("uncommon_chestcopper", sent["chestCode"]);
        // The video route sends an empty key code, so only the chest is removed and the key stays.
        Assert.Equal("", sent["keyCode"]);
        Assert.DoesNotContain(DataManager.Instance.ListItemInventory, i => i.shortCode == "uncommon_chestcopper");
        Assert.Contains(DataManager.Instance.ListItemInventory, i => i.shortCode == "uncommon_copperkey");
    }

    /// <summary>Boots a player whose hero in use wears these of the player's pieces (the server's list of the player's
    /// heroes and its detail of the hero give them) and opens the hero screen.</summary>
    static void OpenHeroWearing(params string[] pieces)
    {
        Play.StartWithServer(data =>
        {
            // Keeps the player's equipment entries whose shortCode is listed, each wrapped as an
            // object under "equipment".
            var worn = new JArray(data["GET_EQUIPMENT"]["equipments"].Where(e => pieces.Contains((string)e["shortCode"])).Select(e => new JObject { ["equipment"] = e }));
            data["GET_ALL_HEROES_OF_PLAYER"]["detailUsingHero"]["listEquippedEquipments"] = worn;
            // The detail reply gets its own copy, so the two lists are separate tokens.
            data["GET_DETAIL_HERO"]["hero"]["listEquippedEquipments"] = worn.DeepClone();
        });
        GameHost.Tap("UIMainMenu/BottomLeftObject/BtnHero");
        GameHost.Wait(2);
    }

    [Fact]
    public void AnEmptySlotsPickerComparesEquipsAndUnequipsAnItem()
    {
        OpenHeroWearing("common_novicebow");
        GameHost.Tap("UIMainMenu/UISelectHero/UIEquipment/Armor");
        var picker = UIMainMenu.Instance.UISelectHero.uiEquipItemSlot;
        const string Picker = "UIMainMenu/UISelectHero/uiEquipItemSlot/";
        // The armor slot starts empty: no current item, and the default row reads "No equipment".
        Assert.Null(picker.currentEquip);
        Assert.Equal("No equipment", picker.EquipItemSlotDefault.strName.text);
        // The armor is the second row, which is clone #1 in the tap path below.
        Assert.Equal("common_novicearmor", picker.listEquipItemSlot[1].heim.shortCode);
        GameHost.Tap(Picker + "EquipItemSlotContain/EquipItemSlot(Clone)#1");
        // HP 500 gains the armor's 50 and the novice set's 50 for two pieces.
        Assert.Equal("600(▲100)", UIMainMenu.Instance.UISelectHero.HeroHP.text);
        GameHost.Tap(Picker + "EquipItemSlotContain/EquipItemSlot(Clone)#1/btnEquip");
        GameHost.Wait(0.1f);
        Assert.Contains(DataManager.Instance.HeroSelected.listEquip, e => e.shortCode == "common_novicearmor");
        // Once equipped, the armor moves to the default row and leaves the list of choices.
        Assert.Equal("common_novicearmor", picker.EquipItemSlotDefault.strName.text);
        Assert.DoesNotContain(picker.listEquipItemSlot, s => s.heim.shortCode == "common_novicearmor");
        GameHost.Tap(Picker + "EquipItemSlotDefault/btnUnEquip");
        GameHost.Wait(0.1f);
        // Unequipping clears the Armor entry from the hero and returns the armor to the choices.
        Assert.DoesNotContain(DataManager.Instance.HeroSelected.listEquip, e => e.stack == "Armor");
        Assert.Contains(picker.listEquipItemSlot, s => s.heim.shortCode == "common_novicearmor");
    }

    [Fact]
    public void HoveringALevelsDropShowsItsTooltipWithTheSetBonusOfTheHerosPieces()
    {
        OpenHeroWearing("common_novicearmor", "common_novicebow");
        // The item lookup reply gives a novice bow with Atk 5, which the tooltip shows below.
        GameSparksServer.SetReply("GET_ITEM_BY_SHORTCODE", "{\"item\":{\"number\":1,\"item\":{\"shortCode\":\"common_novicebow\",\"type\":\"Equipment\",\"setname\":\"novice\",\"requiredLevel\":1,\"Atk\":5}}}");
        GameHost.Tap("UIMainMenu/UISelectHero/btnBack");
        GameHost.Wait(1.5f);
        GameHost.Tap("UIMainMenu/BottomLeftObject/BtnCampaign");
        GameHost.Wait(2);
        GameHost.Tap("UIMainMenu/UICampaign/Chapters/panel/Chapter1/0");
        GameHost.Wait(1);
        var tips = UIMainMenu.Instance.uiLevelDetail.ListDropItemContain.GetComponentsInChildren<ToolTipItem>();
        // The last drop's tooltip is the one checked, and its clone index is tips.Length - 1.
        var tip = tips.Last();
        string Item(int i) { return "UIMainMenu/uiLevelDetail/ListDropItemContain/LevelDetailItem(Clone)#" + i + "/ToolTip"; }
        GameHost.Tap(Item(tips.Length - 1));
        Assert.True(tip.Full.activeInHierarchy);
        // The opened tooltip is moved under the main menu's transform.
        Assert.Equal(UIMainMenu.Instance.transform, tip.Full.transform.parent);
        Assert.Equal("5", tip.txtAttribute[0].text);
        // Compares against a colour built from byte channels scaled to 0–1.
        Assert.Equal(new Color(0x3C / 255f, 0xE2 / 255f, 0x10 / 255f), tip.listText[0].color);
        GameHost.Tap(Item(0));
        // Tapping another drop's tooltip hides this one.
        Assert.False(tip.Full.activeSelf);
    }
}
