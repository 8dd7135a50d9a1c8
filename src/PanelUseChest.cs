/*
 * Popup that opens chests by pairing a chest with its matching key. SetData stores the paired
 * short code in CheckPair, mapping key to chest or chest to key. The count controls clamp the
 * quantity to both the selected item's amount and the paired item's amount in DataManager's
 * inventory. ConfirmClick loads the drop-rate table for that chest tier and rolls one drop per
 * chest into listDrop, merging repeats. It then sends the drops, the key and chest codes and the
 * quantity to RequestData. The busy state is shared through DataManager.isConnectingServer, which
 * OnHide clears.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelUseChest : MonoBehaviour
{
    public Image IconItem;
    public Text txtName;
    public Text txtPrice;
    public Text txtNotEnoughKeyChest;
    public InputField Number;
    public InventoryModel inventModel;
    public UIButton BtnConfirm;
    public UIButton BtnClose;
    public UIButton BtnNext;
    public UIButton BtnMax;
    public UIButton BtnBack;

    /// <summary>
    /// Short code of the item used up together with the selected one. It stays empty until SetData
    /// matches a known key or chest.
    /// </summary>
    private string CheckPair = string.Empty;

    /// <summary>
    /// Drop rates of the chest being opened. GetListItemChestRate refills it on each confirm.
    /// </summary>
    public List<ItemChestRateModel> ListItemChestRate = new List<ItemChestRateModel>();
    /// <summary>
    /// Drops gathered during one confirm, holding one entry per distinct item with its summed
    /// value.
    /// </summary>
    public List<ItemIngame> listDrop;

    // Start is called before the first frame update
    void Start()
    {
        BtnConfirm.SetUpEvent(ConfirmClick);
        BtnClose.SetUpEvent(OnHide);
        BtnNext.SetUpEvent(NextClick);
        BtnBack.SetUpEvent(BackClick);
        BtnMax.SetUpEvent(MaxClick);
    }

    public void SetData(InventoryModel item)
    {
        UIMainMenu.Instance.CurrentUI.Push(HOME_PANEL_UI.popUpConfirmOpenChest);
        inventModel = item;
        IconItem.sprite = AssetBundleController.Instance.LoadFromBundleItem("items_" + item.shortCode);
        txtName.text = Language.GetKey(item.shortCode);
        txtName.color = ToolsHelper.GetItemNameColor(item.shortCode);
        txtPrice.text = item.sellGold.ToString();
        // Each key maps to its chest and each chest to its key. Any other code leaves the previous
        // CheckPair in place.
        switch (item.shortCode)
        {
            case "rare_silverkey":
                CheckPair = "rare_chestsilver";
                break;
            case "epic_goldkey":
                CheckPair = "epic_chestgold";
                break;
            case "uncommon_copperkey":
                CheckPair = "uncommon_chestcopper";
                break;

            case "epic_chestgold":
                CheckPair = "epic_goldkey";
                break;
            case "rare_chestsilver":
                CheckPair = "rare_silverkey";
                break;
            case "uncommon_chestcopper":
                CheckPair = "uncommon_copperkey";
                break;
        }

        txtNotEnoughKeyChest.text = Language.GetKey("NOT_ENOUGH") + " " + Language.GetKey(CheckPair);
        // With no paired item the count starts at 0, and ConfirmClick treats 0 as nothing to open.
        if (CheckEnoughItem(1))
        {
            Number.text = "1";
        }
        else
        {
            Number.text = "0";
            ShowNotEnoughText();
        }
    }


    public void NextClick()
    {
        int value = int.Parse(Number.text);
        // Raising the count needs one more paired item and a value below the selected amount. If
        // the pair runs short, the warning shows and the count stays.
        if (CheckEnoughItem(value + 1))
        {
            if (value < inventModel.number)
            {
                value++;
                Number.text = (value).ToString();
            }
        }
        else
        {
            ShowNotEnoughText();
        }

        UpdatePrice(value * inventModel.sellGold);
    }



    public void BackClick()
    {
        int value = int.Parse(Number.text);
        if (value > 1)
        {
            value--;
            Number.text = (value).ToString();
        }

        UpdatePrice(value * inventModel.sellGold);
        // Lowering the count hides any visible warning at once.
        if (txtNotEnoughKeyChest.gameObject.activeSelf)
            txtNotEnoughKeyChest.gameObject.SetActive(false);
    }

    public void MaxClick()
    {
        int value = inventModel.number;
        // Max first tries the full selected amount and otherwise falls back to the pair's count.
        // For example, 7 chests and 3 keys give 3; with no pair at all only the warning shows.
        if (CheckEnoughItem(value))
        {
            Number.text = value.ToString();
        }
        else
        {
            int number = GetPairItemNumber();
            if (number == 0)
            {
                ShowNotEnoughText();
            }
            else
            {
                value = number;
                Number.text = (value).ToString();
            }
        }

        UpdatePrice(value * inventModel.sellGold);
    }

    public void OnHide()
    {
        // ConfirmClick sets the busy flag and then calls OnHide, so the flag clears right after
        // the request is handed to RequestData. Closing also clears a flag set elsewhere.
        DataManager.Instance.isConnectingServer = false;
        gameObject.SetActive(false);
        UIMainMenu.Instance.CurrentUI.Pop();
    }

    public void ConfirmClick()
    {
        if (DataManager.Instance.isConnectingServer)
        {
            return;
        }
        else
        {
            DataManager.Instance.isConnectingServer = true;
            int value = int.Parse(Number.text);
            if (value > 0)
            {
                listDrop = new List<ItemIngame>();

                // The key and chest codes of one tier both select that tier's chest rate table.
                switch (CheckPair)
                {
                    case "rare_silverkey":
                    case "rare_chestsilver":
                        GetListItemChestRate("rare_chestsilver");
                        break;
                    case "epic_goldkey":
                    case "epic_chestgold":
                        GetListItemChestRate("epic_chestgold");
                        break;
                    case "uncommon_copperkey":
                    case "uncommon_chestcopper":
                        GetListItemChestRate("uncommon_chestcopper");
                        break;
                }

                // One roll per chest opened, so opening 3 chests adds three drops to listDrop.
                for (int i = 0; i < value; i++)
                {
                    OpenRandomChest();
                }

                // Both branches pass the key code before the chest code. When CheckPair is a chest
                // the selected item is the key, and otherwise the reverse.
                if (CheckPair.Contains("chest"))
                {
                    RequestData.Instance.UpdateOpenChest(listDrop, inventModel.shortCode, CheckPair, value);
                }
                else
                {
                    RequestData.Instance.UpdateOpenChest(listDrop, CheckPair, inventModel.shortCode, value);
                }

            }
            OnHide();
        }
    }


    private void OpenRandomChest()
    {
        int index = 0;
        // The integer Random.Range excludes its maximum, so the roll is 0 to 99. Rates are summed
        // in list order until the running total exceeds the roll. With rates 50, 30 and 20, a roll
        // of 65 first gets exceeded at 80 and picks index 1. If the total never exceeds the roll,
        // index stays 0.
        int randomNumber = Random.Range(0, 100);

        float rate = 0f;
        for (int i = 0; i < ListItemChestRate.Count; i++)
        {
            
            rate += ListItemChestRate[i].Rate;
           
            if (rate > randomNumber)
            {
                index = i;
                break;
            }
        }

        // The first drop is added directly. Later drops add their value to an entry with the same
        // itemType, or else append a new entry.
        if (listDrop.Count > 0)
        {
            ItemIngame drop = new ItemIngame(ListItemChestRate[index].shortCode, ItemTypeUse.Collect, ListItemChestRate[index].shortCode, 1f);

            // int.MaxValue marks that no matching entry was found.
            int indexDrop = int.MaxValue;
            if (listDrop.Count > 0)
            {
                for (int i = 0; i < listDrop.Count; i++)
                {
                    if (listDrop[i].itemType == drop.itemType)
                    {
                        indexDrop = i;
                        break;
                    }
                }
            }

            if (indexDrop != int.MaxValue)
            {
                listDrop[indexDrop].value += drop.value;
            }
            else
            {
                listDrop.Add(new ItemIngame(drop.itemType, drop.itemTypeUse, drop.shortCode, drop.value));

            }
            Debug.Log(drop.value);

        }
        else
        {
            ItemIngame drop = new ItemIngame(ListItemChestRate[index].shortCode, ItemTypeUse.Collect, ListItemChestRate[index].shortCode, 1f);
            listDrop.Add(drop);
        }
    }

    private void GetListItemChestRate(string shortCode)
    {
        // Keeps only the global rates whose Chest equals the given code, in their original order,
        // which sets the roll order in OpenRandomChest.
        ListItemChestRate.Clear();
        foreach (var item in DataManager.Instance.ListItemChestRate)
        {
            if (shortCode == item.Chest)
            {
                ListItemChestRate.Add(item);
            }
        }
    }

    public void CheckInputText()
    {
        // Caps the typed count at the selected amount when the pair suffices. Otherwise it
        // replaces the count with the pair's count and shows the warning.
        int value = int.Parse(Number.text);
        
        if (CheckEnoughItem(value))
        {
            if (value > inventModel.number)
            {
                value = inventModel.number;
                Number.text = value.ToString();
            }
            
        }
        else
        {
            Number.text = GetPairItemNumber().ToString();
            ShowNotEnoughText();
        }
    }
    
    public void OnValueChange()
    {
        // Unparsable text reads as 0, and counts of 0 or below clamp to 0. A count at or above the
        // selected amount, or above the pair count, becomes the smaller of the two. For example,
        // typing 9 with 5 chests and 3 keys gives 3.
        int.TryParse(Number.text, out int value);
        var checkedValue = inventModel.number;
        int checkPairNumber = GetPairItemNumber();
        if (value <= 0)
        {
            value = 0;
            Number.text = "0";
        }
        else if (value >= checkedValue || value > checkPairNumber)
        {
            value = checkedValue;
            if (checkedValue > checkPairNumber)
            {
                value = checkPairNumber;
            }
            Number.text = value.ToString();
        }

        UpdatePrice(value * inventModel.sellGold);
    }

    public void UpdatePrice(long price)
    {
        if (price > 10000)
        {
            txtPrice.text = ConvertMoney.FormatMoney(price);
        }
        else
        {
            txtPrice.text = price.ToString();
        }
    }

    private void ShowNotEnoughText()
    {
        // While the warning is visible, further calls do nothing. Each time it is shown, a hide is
        // scheduled for 3 seconds later.
        if (!txtNotEnoughKeyChest.gameObject.activeSelf)
        {
            txtNotEnoughKeyChest.gameObject.SetActive(true);
            txtNotEnoughKeyChest.text = Language.GetKey("NOT_ENOUGH") + " " + Language.GetKey(CheckPair);
            DOVirtual.DelayedCall(3f, () =>
            {
                txtNotEnoughKeyChest.gameObject.SetActive(false);
            });
        }
    }

    private bool CheckEnoughItem(int number)
    {
        foreach (var item in DataManager.Instance.ListItemInventory)
        {
            // True only when the paired item is present with at least the given number of units. A
            // missing pair gives false.
            if (CheckPair == item.shortCode && item.number >= number)
            {
                return true;
            }
        }
        return false;
    }

    private int GetPairItemNumber()
    {
        foreach (var item in DataManager.Instance.ListItemInventory)
        {
            // Count of the first matching entry, or 0 when the pair is not in the inventory.
            if (CheckPair == item.shortCode)
            {
                return item.number;
            }
        }
        return 0;
    }
}
