/*
 * Tooltip for an equipment set and a preview item. SetupDataSetText collects the set's bonus
 * entries from DataManager and orders them by required piece count. It fills one row per bonus and
 * colors each row active when the selected hero has at least that many set pieces. InitItem
 * instantiates a preview item under Contain. OnShow and OnHide only toggle the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class ToolTipFirstRecharge : MonoBehaviour {

    public Text txtSetName;
    public GameObject PanelToolTip;
    public Transform Contain;
    public GameObject pfEquipItem1stRechargeToolTip;

    public List<Text> listText = new List<Text>();
    public List<Text> listTextValue = new List<Text>();

    public void SetupDataSetText(string SetName){

        Debug.Log (" SetupDataSetText(string SetName)");

        txtSetName.text = Language.GetKey("EQUIP_SET_"+SetName);


        // Keeps only the bonuses whose setName equals the requested set.
        List<BonusSetNameModel> m_setNameLis = new List<BonusSetNameModel> ();
        for (int i = 0; i < DataManager.Instance.ListBonusSetNameModel.Count; i++) {
            if (DataManager.Instance.ListBonusSetNameModel [i].setName == SetName) {
                m_setNameLis.Add (DataManager.Instance.ListBonusSetNameModel [i]);
            }
        }
        // Ascending by required piece count, so rows read from the smallest bonus to the largest;
        // entries with equal counts keep their original order.
        List<BonusSetNameModel> itemSort = m_setNameLis.OrderBy (o => o.number).ToList ();
        int CountItemSet = DataManager.Instance.HeroSelected.CountItemInset (SetName);

        // Every row is hidden first so that rows beyond this set's bonus count stay hidden.
        for (int i = 0; i < listText.Count; i++) {
            listText[i].transform.parent.gameObject.SetActive(false);
        }

        // listText and listTextValue must each hold at least as many entries as the set has
        // bonuses, since they are indexed by i.
        for (int i = 0; i < itemSort.Count; i++) {
            listText[i].transform.parent.gameObject.SetActive(true);
            listText[i].text = itemSort [i].GetBunusSetString ();
            listTextValue [i].text = itemSort [i].GetBunusSetValue ();
            // With 3 set pieces equipped, a bonus requiring 2 is shown active and one requiring 4
            // is shown grey.
            if (CountItemSet >= itemSort [i].number) {
                Color enableColor = new Color ();
                // The fixed colors are parsed from hex strings; Color.green and Color.yellow are
                // used only if parsing fails.
                if (ColorUtility.TryParseHtmlString ("#3CE210FF", out enableColor)) {
                }
                else
                {
                    enableColor = Color.green;
                }
                listText[i].color = enableColor;

                if (ColorUtility.TryParseHtmlString ("#FFDE78FF", out enableColor)) {
                }
                else
                {
                    enableColor = Color.yellow;
                }
                listTextValue [i].color = enableColor;
            } else {
                // The float cast keeps the division from being integer division, which would give
                // 0; 164/255 is about 0.64.
                Color disableColor = new Color ((float)164 / 255, (float)169 / 255, (float)162 / 255, 1);
                listText[i].color = disableColor;
                listTextValue [i].color = disableColor;
            }
        }
    }

    public void InitItem(InventoryModel im){
        // A plain Instantiate, not the pool, so each call adds a new instance as a child of
        // Contain.
        GameObject newItem = (GameObject)GameObject.Instantiate (pfEquipItem1stRechargeToolTip);
        newItem.transform.SetParent (Contain);
        newItem.transform.localPosition = Vector3.zero;
        newItem.transform.localScale = Vector3.one;
        newItem.GetComponent<EquipItem1stRechargeToolTip> ().SetupData (im,"");
    }

    public void OnShow(){
        PanelToolTip.SetActive (true);
    }
    public void OnHide(){
        PanelToolTip.SetActive (false);
    }
}
