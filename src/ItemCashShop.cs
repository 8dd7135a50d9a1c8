/*
 * A tile of the cash shop (items and materials) with its icon, name and price in gold or
 * diamonds. A click shows the item in the shop's detail; Buy asks for confirmation, sends the
 * player to the in-app packs when the gold or diamonds are short, and otherwise buys one through
 * the server.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemCashShop : MonoBehaviour
{
    public Image BackGroundItem;
    public Image Icon;
    public Text TxtName;
    public Text TxtPrice;
    public GameObject IconGold;
    public GameObject IconDiamond;
    public UIButton BtnItem;
    public UIButton BtnBuy;

    public ItemCashShopModel itemCashModel;

    void Awake()
    {
        BtnItem.SetUpEvent(OnBtnItemClick, false);
        BtnBuy.SetUpEvent(OnBtnBuyClick);
    }

    public void SetData(ItemCashShopModel item)
    {
        itemCashModel = item;
        Icon.sprite = AssetBundleController.Instance.LoadFromBundleItem("items_" + item.shortCode);
        TxtName.text = Language.GetKey(item.shortCode);
        IconGold.SetActive(IsPaidInGold);
        IconDiamond.SetActive(!IsPaidInGold);
        TxtPrice.text = Price >= 10000 ? ConvertMoney.FormatMoney(Price) : Price.ToString();
    }

    bool IsPaidInGold
    {
        get { return itemCashModel.buyGold > 0; }
    }

    long Price
    {
        get { return IsPaidInGold ? itemCashModel.buyGold : itemCashModel.buyDiamond; }
    }

    public void OnBtnItemClick()
    {
        UIShopManager shop = UIMainMenu.Instance.UIShopManager;
        shop.FillDataItemDetailCashShop(itemCashModel);
        BackGroundItem.sprite = shop.bgItemOn;
    }

    public void OnBtnBuyClick()
    {
        string text = Language.GetKey("CONFIRM_BUY_ITEM")
            .Replace("{0}", Language.GetKey(itemCashModel.shortCode))
            .Replace("{1}", Price + " " + Language.GetKey(IsPaidInGold ? "GOLD" : "DIAMOND"));
        UIMainMenu.Instance.ShowPopupYesNo(text, Buy);
    }

    void Buy()
    {
        if (IsPaidInGold && DataManager.Instance.PlayerData.Gold.get() < itemCashModel.buyGold)
        {
            UIMainMenu.Instance.ShowPopupYesNo(Language.GetKey("NOT_ENOUGH_GOLD"), UIMainMenu.Instance.AddGold);
            return;
        }
        if (!IsPaidInGold && DataManager.Instance.PlayerData.Diamond.get() < itemCashModel.buyDiamond)
        {
            UIMainMenu.Instance.ShowPopupYesNo(Language.GetKey("NOT_ENOUGH_DIAMOND"), UIMainMenu.Instance.AddDiamond);
            return;
        }
        UIMainMenu.Instance.HideDialogYesNo();
        DataManager.Instance.isConnectingServer = true;
        RequestData.Instance.UpdateSellBuyItemInventory(itemCashModel.shortCode, 1, -itemCashModel.buyGold, -itemCashModel.buyDiamond, "BuyItem", string.Empty);
    }
}
