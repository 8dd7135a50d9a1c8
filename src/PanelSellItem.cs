/*
 * Popup for selling a chosen quantity of one inventory item. SetData fills the icon, name and unit
 * price and sets the count to 1. The next and back buttons and field edits keep the count between
 * 1 and the owned amount and refresh the shown total. SellClick sends the sale through RequestData
 * and closes; DataManager's isConnectingServer flag gates it.
 */
using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;

public class PanelSellItem : MonoBehaviour
{
    public Image IconItem;
    public Text txtName;
    public Text txtPrice;
    public InputField Number;
    public InventoryModel inventModel;
    public UIButton BtnSell;
    public UIButton BtnClose;
    public UIButton BtnNext;
    public UIButton BtnBack;
    private void Start()
    {
        BtnSell.SetUpEvent(SellClick);
        BtnClose.SetUpEvent(OnHide);
        BtnNext.SetUpEvent(NextClick);
        BtnBack.SetUpEvent(BackClick);
    }

    public void SetData(InventoryModel item)
    {
        inventModel = item;
        IconItem.sprite = AssetBundleController.Instance.LoadFromBundleItem("items_" + item.shortCode);
        txtName.color = ToolsHelper.GetItemNameColor( item.shortCode);
        txtName.text = Language.GetKey(item.shortCode);
        txtPrice.text = item.sellGold.ToString();
        Number.text = "1";
        UIMainMenu.Instance.CurrentUI.Push(HOME_PANEL_UI.popUpSellItem);
    }

    public void NextClick()
    {
        int value = int.Parse(Number.text);

        // The count stops at the owned amount. With 5 owned and 5 shown, it stays 5 and the total
        // is 5 × sellGold.
        if (value < inventModel.number)
        {
            value ++;
            Number.text = value.ToString();
        }

        UpdatePrice(value * inventModel.sellGold);
    }
    public void BackClick()
    {
        int value = int.Parse(Number.text);
        if (value > 1)
        {
            value --;
            Number.text = value.ToString();
        }

        UpdatePrice(value * inventModel.sellGold);
    }

    public void OnHide()
    {
        gameObject.SetActive(false);
        UIMainMenu.Instance.CurrentUI.Pop();
    }
    public void SellClick()
    {
        // A click does nothing while a server request is flagged as in progress.
        if (DataManager.Instance.isConnectingServer)
        {
        }
        else
        {
            DataManager.Instance.isConnectingServer = true;
            string kind = string.Empty;
            // isMaterial 0 or 1 sells as inventory and 2 as equipment. Any other value leaves kind
            // empty.
            if (inventModel.isMaterial == 0 || inventModel.isMaterial == 1)
            {
                kind = "SellInventory";
            }

            else if (inventModel.isMaterial == 2)
            {
                kind = "SellEquipment";
            }

            // Selling 3 sends a quantity change of -3 and gold of 3 × sellGold.
            RequestData.Instance.UpdateSellBuyItemInventory(inventModel.shortCode, -1*int.Parse(Number.text), int.Parse(Number.text) * inventModel.sellGold, 0L, kind, inventModel.idItem);
            OnHide();
        }
    }
    
    public void OnValueChange()
    {
        int.TryParse(Number.text, out int value);
        // Empty or unparsable text reads as 0 from TryParse, so it is clamped to 1 like any value
        // below 1.
        if (value <= 1)
        {
            value = 1;
            Number.text = "1";
        }
        else if (value >= inventModel.number)
        {

            value = inventModel.number;
            Number.text = inventModel.number.ToString();
        }

        UpdatePrice(value * inventModel.sellGold);
    }
    
    public void UpdatePrice(long price)
    {
        // Totals above 10000 use ConvertMoney's formatting; smaller ones show the plain number.
        if (price > 10000)
        {
            txtPrice.text = ConvertMoney.FormatMoney(price);
        }
        else
        {
            txtPrice.text = price.ToString();
        }
    }
}
