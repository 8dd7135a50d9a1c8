/*
 * Fills an item tooltip from a HeroEquipItemModel: the name colored by short code, the required
 * level, an optional set name, and six stat rows. Each stat row is shown only when its value is
 * nonzero, and the parent of its Text is toggled so the whole row disappears. The set tooltip is
 * prepared when the item belongs to a set, but it is hidden at the end either way.
 */
using UnityEngine;
using UnityEngine.UI;

public class TooltipTransmuteItemCenter : MonoBehaviour {
	public GameObject AdditionInfo;
	public Text strName;
	public Text strDes;
	public Text [] txtAttribute;
	public HeroEquipItemModel heim = new HeroEquipItemModel();
	public Text SetName;
	public TooltipsSetItem TooltipsSetItem;
	public void SetupData(HeroEquipItemModel heim,string stack=""){
		this.heim = heim;
		AdditionInfo.SetActive (true);
		strName.color = ToolsHelper.GetItemNameColor (heim.shortCode);

		strName.text = Language.GetKey (heim.shortCode);

		// Both branches write the same text and only the color differs: grey when the selected
		// hero meets the requirement and red when below it, so level 9 against a requirement of 10
		// shows red.
		if (DataManager.Instance.HeroSelected.level >= heim.requiredLevel) {

			strDes.color = new Color (0.32258064f, 0.32258064f, 0.32258064f);
			strDes.text = "(" + Language.GetKey ("TXT_REQUIRED_LEVEL") + heim.requiredLevel + ")";
		} else {
			strDes.color = Color.red;
			strDes.text = "(" + Language.GetKey ("TXT_REQUIRED_LEVEL") + heim.requiredLevel + ")";
		}

		if (heim.setname != string.Empty) {
			SetName.gameObject.transform.parent.gameObject.SetActive (true);
			SetName.text = Language.GetKey("EQUIP_SET_"+heim.setname);
			TooltipsSetItem.SetupData (heim.setname);
		}
		else {
			SetName.gameObject.transform.parent.gameObject.SetActive (false);
		}

		// txtAttribute needs at least six entries in the order Atk, HP, Def, Mana, Crit, Agi,
		// since indexes 0 to 5 are used directly.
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
		TooltipsSetItem.panelTooltip.SetActive (false);
	}
}
