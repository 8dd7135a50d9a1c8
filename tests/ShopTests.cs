/*
 * Exercises the home shop through the host on the default player, who starts with 1000 gold and 50
 * diamonds. Tests open the shop, switch tabs, tap item tiles and Buy buttons, and answer the
 * yes/no dialog. They check the detail pane, the gold and diamond balances, the chest row and the
 * requests sent. In-app packs go through Billing.AppStore, whose static Paid flag decides whether
 * a purchase counts as paid.
 */
using System.Linq;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// The two-second wait lets the shop fill its tiles before the helpers search them.
    /// </summary>
    static UIShopManager OpenShop()
    {
        Play.Start();
        GameHost.Tap("UIMainMenu/BottomLeftObject/BtnShop");
        GameHost.Wait(2);
        return UIMainMenu.Instance.UIShopManager;
    }

    static string Detail() { return UIMainMenu.Instance.UIShopManager.NameDetail.text; }

    /// <summary>
    /// Single throws unless exactly one tile has the short code, so a missing or doubled item fails
    /// the test at once.
    /// </summary>
    static ItemCashShop Tile(string shortCode)
    {
        return UIMainMenu.Instance.UIShopManager.ListItemCashShop.Single(t => t.itemCashModel.shortCode == shortCode);
    }

    [Fact]
    public void TheTabsShowTheirItemsAndATileShowsItsDetail()
    {
        var shop = OpenShop();
        // The cash-shop list holds four items, and on opening the first one, smallpotion, is
        // selected.
        Assert.Equal(4, DataManager.Instance.ListItemCashShop.Count);
        Assert.Equal("smallpotion", Detail());
        Assert.False(Tile("common_ironore").gameObject.activeSelf);
        GameHost.Tap("UIMainMenu/UIShopManager/TabMaterial");
        Assert.Equal("common_ironore", Detail());
        Assert.False(Tile("smallpotion").gameObject.activeSelf);
        GameHost.Tap("UIMainMenu/UIShopManager/TabCashShop");
        GameHost.Tap(Tile("mediummana").BtnItem.gameObject);
        // The description is the item's localisation key and then one line per stat, each ending
        // in a newline.
        Assert.Equal("mediummana_DES\nMana: +40\n", shop.DescriptionDetail.text);
        Assert.Equal(shop.bgItemOn, Tile("mediummana").BackGroundItem.sprite);
        GameHost.Tap(Tile("smallpotion").BtnItem.gameObject);
        Assert.Equal("smallpotion_DES\nHP: +50\n", shop.DescriptionDetail.text);
        GameHost.Tap("UIMainMenu/UIShopManager/TabIAP");
        Assert.Equal("IAP_1", Detail());
        // On the IAP tab the first scroll panel is hidden by scaling it to zero, not by
        // deactivating it.
        Assert.Equal(Vector3.zero, shop.ScrollPanel[0].localScale);
    }

    [Fact]
    public void BuyingWithGoldPaysItAndTheChestRowCountsIt()
    {
        var shop = OpenShop();
        // The chest row starts at 3 smallpotions. Buying one for 100 gold takes gold from 1000 to
        // 900 and the row to 4, still a single entry.
        Assert.Equal("3", shop.ParentChest.GetComponentInChildren<ItemChest>().Number.text);
        GameHost.Tap(Tile("smallpotion").BtnBuy.gameObject);
        Assert.Equal("Buy smallpotion for 100 gold?", UIMainMenu.Instance.TxtDialogYesNo.text);
        GameHost.Tap("UIMainMenu/DialogYesNo/btnYes");
        Assert.Equal(900, DataManager.Instance.GetPlayerGold());
        Assert.Equal("900", UIMainMenu.Instance.txtGold.text);
        var chest = Assert.Single(shop.ParentChest.GetComponentsInChildren<ItemChest>());
        Assert.Equal("smallpotion", chest.shortCode);
        Assert.Equal("4", chest.Number.text);
    }

    [Fact]
    public void TooLittleGoldIsRefusedAndLeadsToThePacks()
    {
        OpenShop();
        GameHost.Tap(Tile("largepotion").BtnBuy.gameObject);
        GameHost.Tap("UIMainMenu/DialogYesNo/btnYes");
        // The price is above the 1000 gold held, so the answer is a "get more" prompt and no
        // SELL_BUY_ITEM request is sent.
        Assert.Equal("Not enough gold. Get more?", UIMainMenu.Instance.TxtDialogYesNo.text);
        Assert.False(Play.Sent("SELL_BUY_ITEM"));
        Assert.Equal(1000, DataManager.Instance.GetPlayerGold());
        // Yes on that prompt switches to the IAP tab and selects its first pack.
        GameHost.Tap("UIMainMenu/DialogYesNo/btnYes");
        GameHost.Wait(3);
        Assert.Equal(TYPE_SHOP.TYPE_IAP, UIMainMenu.Instance.CurrentTypeShop);
        Assert.Equal("IAP_1", Detail());
    }

    /// <summary>
    /// Switches to the IAP tab first, so the pack objects exist and are active to be found.
    /// </summary>
    static ItemIAP Pack(string shortCode)
    {
        GameHost.Tap("UIMainMenu/UIShopManager/TabIAP");
        return Object.FindObjectsOfType<ItemIAP>().Single(t => t.itemIAPModel.shortCode == shortCode);
    }

    [Fact]
    public void AnUnpaidPackIsNotGrantedAndThePlayerIsToldSo()
    {
        OpenShop();
        // Clicks the Buy handler directly with a null event.
        Pack("IAP_1").BtnBuy.OnPointerClick(null);
        Assert.Equal("The purchase was not paid.", UIMainMenu.Instance.TxtDialogOk.text);
        Assert.False(Play.Sent("BUY_IAP"));
        Assert.Equal(50, DataManager.Instance.GetPlayerDiamond());
    }

    [Fact]
    public void APaidPackIsGrantedAsTheServerAnswers()
    {
        OpenShop();
        // Paid is static and outlives the test, so finally sets it back before a later test buys a
        // pack.
        Billing.AppStore.Paid = true;
        try
        {
            Pack("IAP_1").BtnBuy.OnPointerClick(null);
            GameHost.Wait(0.5f);
        }
        finally { Billing.AppStore.Paid = false; }
        Assert.Equal("IAP_1", GameSparksServer.Requests.Last(r => r.Key == "BUY_IAP").Attributes["shortCode"]);
        // The grant comes from the server's answer: diamonds go from 50 to 110, and the purchase
        // counter goes to 1.
        Assert.Equal(110, DataManager.Instance.GetPlayerDiamond());
        Assert.Equal(1, DataManager.Instance.PlayerData.NumberBuyIAP.get());
    }
}
