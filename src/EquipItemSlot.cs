/*
 * Shows one equipment choice for the selected hero's equipment slot, either a HeroEquipItemModel
 * or a placeholder for an empty stack, and sends equip or unequip requests for it. isDefault
 * splits the two roles: the slot holding the worn item can only unequip, and every other slot can
 * only equip. A click highlights the slot, asks the shared uiEquipItemSlot list to show the stat
 * comparison, and in tutorial chapter 14 points the tutorial hand at the equip button. Requests go
 * out only while DataManager.Instance.isConnectingServer is false, and the slot sets it to true
 * before each one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class EquipItemSlot : MonoBehaviour {
	public GameObject AdditionInfo;
	public Sprite spriteBG;
	public Sprite spriteBGHighLight;
	public Image BG;
	public Image Icon;
	public Text strName;
	public Text strDes;
	public Text[] txtAttribute;
	public Text SetName;
	public GameObject btnEquip;
	public GameObject btnUnEquip;
	public GameObject LabelEquip;
	public Image NotEnoughLevel;
	public TooltipsSetItem TooltipsSetItem;
	/// <summary>
	/// Model shown by the slot; SetupData replaces it and sets it to null when the stack has no
	/// item.
	/// </summary>
	public HeroEquipItemModel heim = new HeroEquipItemModel();
	/// <summary>
	/// True for the slot showing the worn item. Only such a slot accepts unequip clicks and shows
	/// the unequip button and label; only other slots accept equip clicks, get highlighted and show
	/// the equip button.
	/// </summary>
	public bool isDefault;

	// Use this for initialization
	void Start () {
	}
	public void OnBtnUnEquipClick(){
		if (!isDefault)
			return;
		// The flag is raised before the request, so further equip or unequip clicks do nothing
		// until it is reset.
		if (!DataManager.Instance.isConnectingServer) {
			DataManager.Instance.isConnectingServer = true;
			RequestData.Instance.UnEquipItemHero(DataManager.Instance.HeroSelected.type.ToString(),heim);
		}
	}
	public void OnBtnEquipClick(){
		if (isDefault)
			return;
		if (!DataManager.Instance.isConnectingServer) {
			DataManager.Instance.isConnectingServer = true;
			RequestData.Instance.EquipItemToHero(DataManager.Instance.HeroSelected.type.ToString(),heim);
		}
	}
	public void OnBtnClick(){
		if (!isDefault) {
			// The slot registers itself as the selection and the shared list's HideAllBtnEquip
			// runs before this slot sets its own button and highlight, so those two settings are
			// the last ones applied.
			UIMainMenu.Instance.UISelectHero.uiEquipItemSlot.currentSelected = this;
			UIMainMenu.Instance.UISelectHero.uiEquipItemSlot.HideAllBtnEquip ();
			// The equip button appears only when the hero meets the requirement, e.g. hero level 5
			// with requiredLevel 8 keeps it hidden.
			if (DataManager.Instance.HeroSelected.level >= heim.requiredLevel) {
				btnEquip.gameObject.SetActive (true);
			} else {
				btnEquip.gameObject.SetActive (false);
			}
			BG.sprite = spriteBGHighLight;
		}
		if (heim != null) {
			UIMainMenu.Instance.UISelectHero.uiEquipItemSlot.OnShowTheDifferen (heim);
		}
		if (UIMainMenu.Instance.uiTutorial.hand.gameObject.activeSelf) {
			UIMainMenu.Instance.uiTutorial.hand.gameObject.SetActive (false);
		}
		// Tutorial step for one starter sword: the hand is placed over this slot's equip button
		// and wired to the same equip handler.
		if (DataManager.Instance.TutorialChap == 14 && !isDefault && heim.shortCode == "common_novicesword") {
			// The button is moved under UIMainMenu just long enough to read its anchoredPosition
			// in that parent's space, then put back; SetParent keeps the world position by
			// default, so the button does not move on screen.
			var oldPare = btnEquip.transform.parent;
			btnEquip.transform.SetParent (UIMainMenu.Instance.transform);
			var posBtnEquip = btnEquip.GetComponent<RectTransform> ().anchoredPosition;
			btnEquip.transform.SetParent (oldPare);
				
			UIMainMenu.Instance.uiTutorial.SHowHandOnPotision(posBtnEquip);
			UIMainMenu.Instance.uiTutorial.SetUIHandAction (OnBtnEquipClick);
		}
	}
	public void HideBtnEquip(){
		SetDefaultBG ();
		btnEquip.gameObject.SetActive (false);
	}
	public void SetDefaultBG(){
		BG.sprite = spriteBG;
	}

	/// <summary>
	/// An empty or unknown stack name with a null model leaves the icon as it was; only the six
	/// listed names pick a default icon.
	/// </summary>
	public void SetupData(HeroEquipItemModel heim, string stack = ""){
		HideBtnEquip ();
		btnUnEquip.SetActive (false);
		this.heim = heim;
		if(heim == null){
			AdditionInfo.SetActive(false);
			strName.text = Language.GetKey("TXT_NO_EQUIPMENT");
			strDes.text = Language.GetKey("TXT_SELECT_ONE");
			strName.color = Color.white;
			LabelEquip.SetActive(false);
			switch (stack) {
			case "Helmet":
				Icon.sprite = UIEquipment.Instance.iconHelmetDefault;
				break;
			case "Armor":
				Icon.sprite = UIEquipment.Instance.iconArmorDefault;
				break;
			case "Boot":
				Icon.sprite = UIEquipment.Instance.iconBootDefault;
				break;
			case "Neck":
				Icon.sprite = UIEquipment.Instance.iconNeckDefault;
				break;
			case "Weapon":
				Icon.sprite = UIEquipment.Instance.iconWeaponDefault;
				break;
			case "Ring":
				Icon.sprite = UIEquipment.Instance.iconRingDefault;
				break;
			}
		}else{
			// Only the worn-item slot gets the equip label and unequip button; HideBtnEquip and
			// the unequip reset above have already cleared both buttons.
			if (isDefault) {
				LabelEquip.SetActive(true);
				btnUnEquip.SetActive (true);
			} else {
				LabelEquip.SetActive(false);
			}
			AdditionInfo.SetActive(true);
			// The icon and the under-level overlay use the same bundle sprite, keyed by "items_"
			// plus the short code.
			Icon.sprite = AssetBundleController.Instance.LoadFromBundleItem("items_"+heim.shortCode);
			NotEnoughLevel.sprite =AssetBundleController.Instance.LoadFromBundleItem("items_"+heim.shortCode);
			strName.color = ToolsHelper.GetItemNameColor(heim.shortCode);
			strName.text = Language.GetKey(heim.shortCode);
			
			// Both branches write the same required-level text; only its colour and the
			// NotEnoughLevel overlay depend on whether the hero's level reaches it.
			if (DataManager.Instance.HeroSelected.level >= heim.requiredLevel) {
				strDes.color = new Color (0.32258064f, 0.32258064f, 0.32258064f);
				strDes.text = "("+Language.GetKey("TXT_REQUIRED_LEVEL")+heim.requiredLevel+")";
				NotEnoughLevel.gameObject.SetActive (false);
			} else {
				strDes.color = Color.red;
				strDes.text = "("+Language.GetKey("TXT_REQUIRED_LEVEL")+heim.requiredLevel+")";
				NotEnoughLevel.gameObject.SetActive (true);
			}
			// The set row and tooltip appear only for items that belong to a set; TooltipsSetItem
			// fills its bonus lines from the set name.
			if (heim.setname != string.Empty) {				
				SetName.gameObject.transform.parent.gameObject.SetActive(true);
				SetName.text = Language.GetKey("EQUIP_SET_"+heim.setname);
				TooltipsSetItem.SetupData (heim.setname);
			} else {
				SetName.gameObject.transform.parent.gameObject.SetActive(false);
			}
			// txtAttribute is read by fixed index: 0 Atk, 1 HP, 2 Def, 3 Mana, 4 Crit, 5 Agi, so
			// it needs at least six entries. A row is hidden only when its value is exactly zero.
			if (heim.Atk != 0) {
				txtAttribute [0].transform.parent.gameObject.SetActive (true);
				txtAttribute [0].text = heim.Atk.ToString ();
			} else {
				txtAttribute [0].transform.parent.gameObject.SetActive (false);
			}
			if (heim.HP != 0) {
				txtAttribute [1].transform.parent.gameObject.SetActive (true);
				txtAttribute [1].text = heim.HP.ToString ();
			} else {
				txtAttribute [1].transform.parent.gameObject.SetActive (false);
			}
			if (heim.Def != 0) {
				txtAttribute [2].transform.parent.gameObject.SetActive (true);
				txtAttribute [2].text = heim.Def.ToString ();
			} else {
				txtAttribute [2].transform.parent.gameObject.SetActive (false);
			}
			if (heim.Mana != 0) {
				txtAttribute [3].transform.parent.gameObject.SetActive (true);
				txtAttribute [3].text = heim.Mana.ToString ();
			} else {
				txtAttribute [3].transform.parent.gameObject.SetActive (false);
			}
			if (heim.Crit != 0) {
				txtAttribute [4].transform.parent.gameObject.SetActive (true);
				txtAttribute [4].text = heim.Crit.ToString ();
			} else {
				txtAttribute [4].transform.parent.gameObject.SetActive (false);
			}
			if (heim.Agi != 0) {
				txtAttribute [5].transform.parent.gameObject.SetActive (true);
				txtAttribute [5].text = heim.Agi.ToString ();
			} else {
				txtAttribute [5].transform.parent.gameObject.SetActive (false);
			}
			// The set tooltip starts hidden after each refresh and opens only on pointer hover.
			TooltipsSetItem.panelTooltip.SetActive (false);
		}
	}

}
