/*
 * Fills an inventory item's detail panel with its icon, name, level, stack, price, socket count
 * and stat rows, and wires the sell and equip buttons. Stat rows with a value of zero or less are
 * hidden. The set line is built from DataManager's bonus list: each bonus of the item's set
 * becomes one line wrapped in paired "$" markers, and the number of pieces counted by UIEquipment
 * for the Rage or Hamony set decides which of those lines fall inside one green colour tag.
 * Selling goes through a yes/no popup before the sell request is sent.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;
using UnityEngine.Events;

public class EquipPanel : MonoBehaviour
{
	public Image IconItem;
	public Text txtName;
	public Text txtRequiredLevel;
	public Text txtStack;
	public Text txtPrice;
	public Text txtSlotGem;
	public Text txtHP;
	public Text txtMana;
	public Text txtDef;
	public Text txtAtk;
	public Text txtCrit;
	public Text txtAgi;
	public Text txtSpeed;
	public Text txtDefRegen;
	public Text txtManaRegen;
	public GameObject goHP;
	public GameObject goAtk;
	public GameObject goMana;
	public GameObject goDef;
	public GameObject goCrit;
	public GameObject goAgi;
	public GameObject goSpeed;
	public GameObject goDefRegen;
	public GameObject goManaRegen;
	public InventoryModel itemModel;
	public UIButton BtnEquip;
	public UIButton BtnSell;
	public Text lblSetname;
	public Text lblSetLine;

	private void Start ()
	{
		BtnEquip.SetUpEvent (EquipOnclick, false);
	}

	

	public void SetData (InventoryModel item)
	{
		itemModel = item;
		// An empty short code clears the icon instead of loading a bundle sprite named just
		// "items_".
		if (itemModel.shortCode != string.Empty) {
			IconItem.sprite = AssetBundleController.Instance.LoadFromBundleItem ("items_" + itemModel.shortCode);
		} else {
			IconItem.sprite = null;	
		}
		
		txtName.text = Language.GetKey (item.shortCode);
		txtRequiredLevel.text = "(" + Language.GetKey ("INVENTORY_TEXT_REQUIRE_LEVEL") + item.requiredLevel + ")";
		txtStack.text = item.stack;
		var sellGold = item.sellGold;
		// The sell button is shown and wired only for items with a positive sell price; this
		// method never hides it.
		if (item.sellGold > 0) {
			BtnSell.gameObject.SetActive (true);
			BtnSell.SetUpEvent(ConfirmSellItem, false);

		}
		// Prices above 10000 go through ConvertMoney.FormatMoney, and smaller ones print as plain
		// integers.
		if (sellGold > 10000) {
			txtPrice.text = ConvertMoney.FormatMoney (sellGold);
		} else {
			txtPrice.text = sellGold.ToString();
		}


		txtSlotGem.text = Language.GetKey ("SLOT_GEM") + "(" + item.currentSocket + "/" + item.maxSocket + ")";
		// Stats are cast to int, so any fraction is cut off toward zero, e.g. 12.9 shows as 12.
		txtHP.text = ((int)item.HP).ToString ();
		if (item.HP <= 0) {
			goHP.SetActive (false);
		} else {
			goHP.SetActive (true);
		}
		txtMana.text = ((int)item.Mana).ToString ();
		if (item.Mana <= 0) {
			goMana.SetActive (false);
		} else {
			goMana.SetActive (true);
		}
		txtDef.text = ((int)item.Def).ToString ();
		if (item.Def <= 0) {
			goDef.SetActive (false);
		} else {
			goDef.SetActive (true);
		}
		txtAtk.text = ((int)item.Atk).ToString ();
		if (item.Atk <= 0) {
			goAtk.SetActive (false);
		} else {
			goAtk.SetActive (true);
		}
		// Crit keeps two decimals instead of being cut to an integer, e.g. 3.14159 shows as 3.14.
		txtCrit.text = ((float)System.Math.Round (item.Crit, 2)).ToString ();
		if (item.Crit <= 0) {
			goCrit.SetActive (false);
		} else {
			goCrit.SetActive (true);
		}
		txtAgi.text = ((int)item.Agi).ToString ();
		if (item.Agi <= 0) {
			goAgi.SetActive (false);
		} else {
			goAgi.SetActive (true);
		}
		txtSpeed.text = ((int)item.Speed).ToString ();
		if (item.Speed <= 0) {
			goSpeed.SetActive (false);
		} else {
			goSpeed.SetActive (true);
		}
		txtDefRegen.text = ((int)item.DefRegen).ToString ();
		if (item.DefRegen <= 0) {
			goDefRegen.SetActive (false);
		} else {
			goDefRegen.SetActive (true);
		}
		txtManaRegen.text = ((int)item.ManaRenge).ToString ();
		if (item.ManaRenge <= 0) {
			goManaRegen.SetActive (false);
		} else {
			goManaRegen.SetActive (true);
		}
		lblSetname.text = item.setname;
		StringBuilder sb = new StringBuilder ();
		string line = string.Empty;

		// Lines accumulate in sb for every bonus of the item's set; line is rebuilt from sb each
		// time, so after the loop it holds all matching lines, marked up by the last matching
		// bonus. If nothing matches, line stays empty and so does the label.
		for (int i = 0; i < DataManager.Instance.ListBonusSetNameModel.Count; i++) {
			BonusSetNameModel bsm = DataManager.Instance.ListBonusSetNameModel [i];
			if (bsm.setName == item.setname) {
				// Each bonus line sits between markers "$" + hex(2n-3) and "$" + hex(2n-2), where
				// n is its piece count: 2 pieces gives $1/$2, 3 gives $3/$4, and 6 gives $9/$a.
				// The spans below assume the lines arrive in ascending piece order.
				sb.Append ("$" + (2 * bsm.number - 3).ToString ("x") + bsm.GetBunusSetString () + bsm.GetBunusSetValue () + "$" + (2 * bsm.number - 2).ToString ("x") + "\n");
				line = sb.ToString ();
				// The colour tag always opens at $1 and closes at the end marker of the count
				// reached, so every bonus up to that count turns green. E.g. with 3 pieces and
				// bonuses for 2, 3 and 4: "$1 A $2\n$3 B $4\n$5 C $6\n" becomes "<color…> A \n B
				// </color>\n C \n".
				if ((bsm.setName == "Rage" && UIEquipment.Instance.countSetRage == 2)||(bsm.setName == "Hamony" && UIEquipment.Instance.countSetHamony == 2)) {
					line = line.Replace ("$1", "<color=#00FF02FF> ").Replace("$2", "</color>").Replace("$3", string.Empty).Replace("$4", string.Empty).Replace("$5", string.Empty).Replace("$6", string.Empty).Replace("$7", string.Empty).Replace("$8", string.Empty).Replace("$9", string.Empty).Replace("$a", string.Empty);
				} else if ((bsm.setName == "Rage" && UIEquipment.Instance.countSetRage == 3)||(bsm.setName == "Hamony" && UIEquipment.Instance.countSetHamony == 3)) {
					line = line.Replace ("$1", "<color=#00FF02FF> ").Replace("$2", string.Empty).Replace("$3", string.Empty).Replace("$4", "</color>").Replace("$5", string.Empty).Replace("$6", string.Empty).Replace("$7", string.Empty).Replace("$8", string.Empty).Replace("$9", string.Empty).Replace("$a", string.Empty);
				} else if ((bsm.setName == "Rage" && UIEquipment.Instance.countSetRage == 4)||(bsm.setName == "Hamony" && UIEquipment.Instance.countSetHamony == 4)) {
					line = line.Replace ("$1", "<color=#00FF02FF> ").Replace("$2", string.Empty).Replace("$3", string.Empty).Replace("$4", string.Empty).Replace("$5", string.Empty).Replace("$6", "</color>").Replace("$7", string.Empty).Replace("$8", string.Empty).Replace("$9", string.Empty).Replace("$a", string.Empty);
				} else if ((bsm.setName == "Rage" && UIEquipment.Instance.countSetRage == 5)||(bsm.setName == "Hamony" && UIEquipment.Instance.countSetHamony == 5)) {
					line = line.Replace ("$1", "<color=#00FF02FF> ").Replace("$2", string.Empty).Replace("$3", string.Empty).Replace("$4", string.Empty).Replace("$5", string.Empty).Replace("$6", string.Empty).Replace("$7", string.Empty).Replace("$8", "</color>").Replace("$9", string.Empty).Replace("$a", string.Empty);
				} else if ((bsm.setName == "Rage" && UIEquipment.Instance.countSetRage == 6)||(bsm.setName == "Hamony" && UIEquipment.Instance.countSetHamony == 6)) {
					line = line.Replace ("$1", "<color=#00FF02FF> ").Replace("$2", string.Empty).Replace("$3", string.Empty).Replace("$4", string.Empty).Replace("$5", string.Empty).Replace("$6", string.Empty).Replace("$7", string.Empty).Replace("$8", string.Empty).Replace("$9", string.Empty).Replace("$a", "</color>");
				} else {
					// Counts other than 2 to 6, and sets other than Rage or Hamony, get all
					// markers removed and no colour.
					line = line.Replace ("$1", " ").Replace("$2", string.Empty).Replace("$3", string.Empty).Replace("$4", string.Empty).Replace("$5", string.Empty).Replace("$6", string.Empty).Replace("$7", string.Empty).Replace("$8", string.Empty).Replace("$9", string.Empty).Replace("$a", string.Empty);
				}
			}
		}
		lblSetLine.text = line;
	}

	public void EquipOnclick ()
	{
		int heroLevel = 0;
		if (heroLevel >= itemModel.requiredLevel) {
			RequestData.Instance.EquipItem (DataManager.Instance.currentHeroSelected, itemModel);	
		} else {
			// The dialog's OK callback just closes it.
			UIMainMenu.Instance.ShowDialogOk (Language.GetKey ("NOT_ENOUGH_LEVEL_REQUIRED"), UIMainMenu.Instance.HideDialogOk);
		}
	}
	private void ConfirmSellItem(){
		// The sale runs only when the popup's yes is pressed.
		UIMainMenu.Instance.ShowPopupYesNo(Language.GetKey("CONFIRM_SELL_EQUIPMENT"), SellEquipment);
	}
	/// <summary>
	/// The popup is closed before the request, which sends the short code, -1, the sell gold, 0, a
	/// "SellEquipment" tag and the item id.
	/// </summary>
	private void SellEquipment(){
		UIMainMenu.Instance.HideDialogYesNo ();
		RequestData.Instance.UpdateSellBuyItemInventory (itemModel.shortCode,-1,itemModel.sellGold,0,"SellEquipment",itemModel.idItem);
	}
}
