/*
 * A tile of the shop's in-app packs with its icon, name and price; a click shows the pack in the
 * shop's detail, and Buy pays for it in the app store: a pack not paid is not granted.
 */
using Billing;
using UnityEngine;
using UnityEngine.UI;

public class ItemIAP : MonoBehaviour
{
    public Image BackGroundItem;
    public Image Icon;
    public Text TxtName;
    public Text TxtPrice;
    public UIButton BtnItem;
    public UIButton BtnBuy;

    public ItemIAPModel itemIAPModel;

    void Awake()
    {
        BtnItem.SetUpEvent(OnBtnItemClick, false);
        BtnBuy.SetUpEvent(OnBtnBuyClick);
    }

    public void SetData(ItemIAPModel item)
    {
        itemIAPModel = item;
        Icon.sprite = AssetBundleController.Instance.LoadFromBundleItem(item.shortCode);
        TxtName.text = Language.GetKey(item.shortCode);
        TxtPrice.text = item.price.ToString();
    }

    public void OnBtnItemClick()
    {
        UIShopManager shop = UIMainMenu.Instance.UIShopManager;
        shop.FillDataItemDetailIAPShop(itemIAPModel);
        BackGroundItem.sprite = shop.bgItemOn;
    }

    public void OnBtnBuyClick()
    {
        AppStore.Purchase(itemIAPModel.shortCode, (paid) =>
        {
            if (paid)
            {
                RequestData.Instance.BuyIAP(itemIAPModel.shortCode);
            }
            else
            {
                UIMainMenu.Instance.ShowDialogOk(Language.GetKey("PURCHASE_NOT_PAID"), UIMainMenu.Instance.HideDialogOk);
            }
        });
    }
}
