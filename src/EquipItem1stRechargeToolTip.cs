/*
 * Fills an equipment tooltip from an InventoryModel. The icon is loaded from the item asset bundle
 * by short code, and the name is localized and colored through ToolsHelper. A required-level line
 * turns red when the selected hero's level is below the item's requirement. Six stat rows follow a
 * fixed slot order, and each row is shown only when its stat is nonzero.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipItem1stRechargeToolTip : MonoBehaviour
{
    [SerializeField] public Image Icon;
    [SerializeField] public Text strName;
    [SerializeField] public Text strDes;
    /// <summary>
    /// Slots are positional: 0 Atk, 1 HP, 2 Def, 3 Mana, 4 Crit, 5 Agi, so the array needs at least
    /// six entries. Each row is shown or hidden through the Text's parent object.
    /// </summary>
    [SerializeField] public Text[] txtAttribute;
    public void SetupData(InventoryModel heim,string stack="")
    {
        Icon.sprite = AssetBundleController.Instance.LoadFromBundleItem ("items_"+heim.shortCode);
        strName.color = ToolsHelper.GetItemNameColor (heim.shortCode);
        strName.text = Language.GetKey(heim.shortCode);

        // The text is identical in both branches; only the color differs. A hero level equal to
        // the requirement counts as met, so level 10 against requiredLevel 10 gives the grey
        // color.
        if(DataManager.Instance.HeroSelected.level >= heim.requiredLevel)
        {
            strDes.color = new Color(0.32258064f, 0.32258064f, 0.32258064f, 1f);
            strDes.text = "(" + Language.GetKey ("TXT_REQUIRED_LEVEL") + heim.requiredLevel +")";
        }
        else
        {
            strDes.color = Color.red;
            strDes.text = "(" + Language.GetKey ("TXT_REQUIRED_LEVEL") + heim.requiredLevel +")";
        }

        // A zero stat hides the whole row instead of showing 0; any nonzero value, negative
        // included, is shown.
        if (heim.Atk != 0)
        {
            txtAttribute[0].transform.parent.gameObject.SetActive (true);
            txtAttribute [0].text = heim.Atk.ToString();
        }
        else
        {
            txtAttribute[0].transform.parent.gameObject.SetActive(false);
        }

        if (heim.HP != 0)
        {
            txtAttribute[1].transform.parent.gameObject.SetActive(true);
            txtAttribute[1].text = heim.HP.ToString();
        }
        else
        {
            txtAttribute[1].transform.parent.gameObject.SetActive(false);
        }

        if (heim.Def != 0)
        {
            txtAttribute[2].transform.parent.gameObject.SetActive(true);
            txtAttribute[2].text = heim.Def.ToString();
        }
        else
        {
            txtAttribute[2].transform.parent.gameObject.SetActive(false);

        }

        if (heim.Mana != 0)
        {
            txtAttribute[3].transform.parent.gameObject.SetActive(true);
            txtAttribute[3].text = heim.Mana.ToString();
        }
        else
        {
            txtAttribute[3].transform.parent.gameObject.SetActive(false);
        }

        if (heim.Crit != 0)
        {
            txtAttribute[4].transform.parent.gameObject.SetActive(true);
            txtAttribute[4].text = heim.Crit.ToString();
        }
        else
        {
            txtAttribute[4].transform.parent.gameObject.SetActive(false);
        }

        if (heim.Agi != 0)
        {
            txtAttribute[5].transform.parent.gameObject.SetActive(true);
            txtAttribute[5].text = heim.Agi.ToString();
        }
        else
        {
            txtAttribute[5].transform.parent.gameObject.SetActive(false);
        }
    }
}
