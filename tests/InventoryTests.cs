using System.Linq;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InventoryTests
{
    static UIInventory OpenInventory()
    {
        Play.Start();
        GameHost.Tap("UIMainMenu/BottomLeftObject/BtnInventory");
        GameHost.Wait(2);
        return UIMainMenu.Instance.UIInventory;
    }

    static string Text(string path) { return GameHost.Find(path).GetComponent<Text>().text; }

    static GameSparksServer.Request Last(string key) { return GameSparksServer.Requests.Last(r => r.Key == key); }

    [Fact]
    public void TheTabsListTheirItemsAndAClickShowsTheItemsDetail()
    {
        var inventory = OpenInventory();
        Assert.Equal("smallpotion", Text("UIMainMenu/UIInventory/ItemName"));
        GameHost.Tap("UIMainMenu/UIInventory/1");
        Assert.Equal("uncommon_chestcopper", Text("UIMainMenu/UIInventory/ItemName"));
        Assert.True(GameHost.Find("UIMainMenu/UIInventory/BtnOpenChest").activeSelf);
        GameHost.Tap("UIMainMenu/UIInventory/2");
        var items = inventory.GetComponentsInChildren<ItemInventory>();
        Assert.Equal(new[] { "common_novicebow", "common_novicearmor" }, items.Select(i => i.ItemInventortParameter.shortCode));
        items[1].ItemClick();
        Assert.StartsWith("common_novicearmor_DES\nDef: +2\nHP: +50\nSet: EQUIP_SET_novice\n", Text("UIMainMenu/UIInventory/ItemDescription"));
    }

    [Fact]
    public void TheSpeedLineEndsBeforeTheSetLine()
    {
        var inventory = OpenInventory();
        inventory.FillDataItemDetail(new InventoryModel { shortCode = "common_boots", Speed = 1, setname = "novice" });
        Assert.Contains("Speed: +1\nSet: EQUIP_SET_novice\n", Text("UIMainMenu/UIInventory/ItemDescription"));
    }

    [Fact]
    public void SellingTwoPotionsAddsTheirGoldAndLowersTheCount()
    {
        OpenInventory();
        GameHost.Tap("UIMainMenu/UIInventory/BtnSell");
        GameHost.Tap("UIMainMenu/UIInventory/PanelSellItem/BtnNext");
        GameHost.Tap("UIMainMenu/UIInventory/PanelSellItem/BtnSell");
        Assert.Equal("-2", Last("SELL_BUY_ITEM").Attributes["number"].ToString());
        Assert.Equal(1010, DataManager.Instance.GetPlayerGold());
        Assert.Equal("1010", Text("UIMainMenu/txtGold"));
        Assert.Equal(1, DataManager.Instance.ListItemInventory.Single(i => i.shortCode == "smallpotion").number);
        Assert.True(Play.Shows("ItemLabel = 1") && !Play.Shows("ItemLabel = 3"));
    }

    [Fact]
    public void TheSellPanelOffersNoMoreThanThePlayerHolds()
    {
        OpenInventory();
        GameHost.Tap("UIMainMenu/UIInventory/BtnSell");
        for (int i = 0; i < 4; i++) GameHost.Tap("UIMainMenu/UIInventory/PanelSellItem/BtnNext");
        Assert.Equal("3", GameHost.Find("UIMainMenu/UIInventory/PanelSellItem/Number").GetComponent<InputField>().text);
        GameHost.Type("UIMainMenu/UIInventory/PanelSellItem/Number", "9");
        Assert.Equal("3", GameHost.Find("UIMainMenu/UIInventory/PanelSellItem/Number").GetComponent<InputField>().text);
        Assert.Equal("15", Text("UIMainMenu/UIInventory/PanelSellItem/txtPrice"));
    }

    [Fact]
    public void OpeningTheChestWithItsKeyUsesBothAndListsTheDrops()
    {
        OpenInventory();
        GameHost.Tap("UIMainMenu/UIInventory/1");
        GameHost.Tap("UIMainMenu/UIInventory/BtnOpenChest");
        GameHost.Tap("UIMainMenu/UIInventory/PanelConfirmOpenChest/BtnConfirm");
        var sent = Last("OPEN_CHEST").Attributes;
        Assert.Equal("uncommon_copperkey", sent["keyCode"]);
        Assert.Equal("uncommon_chestcopper", sent["chestCode"]);
        Assert.DoesNotContain(DataManager.Instance.ListItemInventory, i => i.shortCode.StartsWith("uncommon_"));
        GameHost.Wait(5);
        Assert.True(UIMainMenu.Instance.PanelReward.gameObject.activeSelf);
        Assert.Single(UIMainMenu.Instance.PanelReward.Content.GetComponentsInChildren<VictoryUIItem>());
        GameHost.Tap("UIMainMenu/PanelReward/BtnConfirm");
        Assert.Equal(2, GameSparksServer.Requests.Count(r => r.Key == "INVENTORY"));
    }

    [Fact]
    public void TheVideoOpensTheCopperChestWithoutAKey()
    {
        OpenInventory();
        GameHost.Tap("UIMainMenu/UIInventory/1");
        GameHost.Tap("UIMainMenu/UIInventory/BtnVideo");
        var sent = Last("OPEN_CHEST").Attributes;
        Assert.Equal("uncommon_chestcopper", sent["chestCode"]);
        Assert.Equal("", sent["keyCode"]);
        Assert.DoesNotContain(DataManager.Instance.ListItemInventory, i => i.shortCode == "uncommon_chestcopper");
        Assert.Contains(DataManager.Instance.ListItemInventory, i => i.shortCode == "uncommon_copperkey");
    }

    [Fact]
    public void AnItemIsComparedEquippedAndUnequippedFromItsSlot()
    {
        Play.Start();
        GameHost.Tap("UIMainMenu/BottomLeftObject/BtnHero");
        GameHost.Wait(2);
        DataManager.Instance.HeroSelected.listEquip.Add(new HeroEquipItemModel { shortCode = "common_novicebow", stack = "Weapon", setname = "novice" });
        GameHost.Tap("UIMainMenu/UISelectHero/UIEquipment/Armor");
        var picker = UIMainMenu.Instance.UISelectHero.uiEquipItemSlot;
        const string Picker = "UIMainMenu/UISelectHero/uiEquipItemSlot/";
        Assert.Equal("common_novicearmor", picker.listEquipItemSlot[1].heim.shortCode);
        GameHost.Tap(Picker + "EquipItemSlotContain/EquipItemSlot(Clone)#1");
        // HP 500 gains the armor's 50 and the novice set's 50 for two pieces.
        Assert.Equal("600(▲100)", UIMainMenu.Instance.UISelectHero.HeroHP.text);
        GameHost.Tap(Picker + "EquipItemSlotContain/EquipItemSlot(Clone)#1/btnEquip");
        GameHost.Wait(0.1f);
        Assert.Contains(DataManager.Instance.HeroSelected.listEquip, e => e.shortCode == "common_novicearmor");
        Assert.Equal("common_novicearmor", picker.EquipItemSlotDefault.strName.text);
        Assert.DoesNotContain(picker.listEquipItemSlot, s => s.heim.shortCode == "common_novicearmor");
        GameHost.Tap(Picker + "EquipItemSlotDefault/btnUnEquip");
        GameHost.Wait(0.1f);
        Assert.DoesNotContain(DataManager.Instance.HeroSelected.listEquip, e => e.stack == "Armor");
        Assert.Contains(picker.listEquipItemSlot, s => s.heim.shortCode == "common_novicearmor");
    }

    [Fact]
    public void AnEmptySlotOpensThePickerWithNoCurrentItem()
    {
        Play.Start();
        GameHost.Tap("UIMainMenu/BottomLeftObject/BtnHero");
        GameHost.Wait(2);
        UIMainMenu.Instance.UISelectHero.GetComponentInChildren<UIEquipment>().iconArmor.GetComponent<ItemEquipedHero>().itemModel = new HeroEquipItemModel { shortCode = "" };
        GameHost.Tap("UIMainMenu/UISelectHero/UIEquipment/Armor");
        Assert.Null(UIMainMenu.Instance.UISelectHero.uiEquipItemSlot.currentEquip);
        Assert.Equal("No equipment", UIMainMenu.Instance.UISelectHero.uiEquipItemSlot.EquipItemSlotDefault.strName.text);
    }

    [Fact]
    public void HoveringALevelsDropShowsItsTooltipWithTheSetBonusOfTheHerosPieces()
    {
        Play.Start();
        GameSparksServer.SetReply("GET_ITEM_BY_SHORTCODE", "{\"item\":{\"number\":1,\"item\":{\"shortCode\":\"common_novicebow\",\"type\":\"Equipment\",\"setname\":\"novice\",\"requiredLevel\":1,\"Atk\":5}}}");
        DataManager.Instance.HeroSelected = DataManager.Instance.HeroUsed;
        DataManager.Instance.HeroSelected.listEquip.Add(new HeroEquipItemModel { shortCode = "common_novicearmor", stack = "Armor", setname = "novice" });
        DataManager.Instance.HeroSelected.listEquip.Add(new HeroEquipItemModel { shortCode = "common_novicebow", stack = "Weapon", setname = "novice" });
        // A map's button opens its detail so.
        UIMainMenu.Instance.StartCoroutine(UIMainMenu.Instance.uiLevelDetail.SetupData(0));
        GameHost.Wait(1);
        var tips = UIMainMenu.Instance.uiLevelDetail.ListDropItemContain.GetComponentsInChildren<ToolTipItem>();
        var tip = tips.Last();
        string Item(int i) { return "UIMainMenu/uiLevelDetail/ListDropItemContain/LevelDetailItem(Clone)#" + i + "/ToolTip"; }
        GameHost.Tap(Item(tips.Length - 1));
        Assert.True(tip.Full.activeInHierarchy);
        Assert.Equal(UIMainMenu.Instance.transform, tip.Full.transform.parent);
        Assert.Equal("5", tip.txtAttribute[0].text);
        Assert.Equal(new Color(0x3C / 255f, 0xE2 / 255f, 0x10 / 255f), tip.listText[0].color);
        GameHost.Tap(Item(0));
        Assert.False(tip.Full.activeSelf);
    }
}
