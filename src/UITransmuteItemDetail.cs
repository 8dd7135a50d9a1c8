/*
 * Fills in and shows a detail panel for one equipment item after transmutation. SetupData pushes
 * the panel onto UIMainMenu's CurrentUI stack and fills in the item's icon, name, level
 * requirement, set bonuses and non-zero stats. OnHide, wired to the OK button in Start, hides the
 * panel and pops the stack, so each SetupData call should be matched by exactly one OnHide.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class UITransmuteItemDetail : MonoBehaviour
{
    #region -------------------------- Public --------------------------

    public Image Icon;
    public Text strName;
    public Text strDes;
    /// <summary>
    /// Stat rows in a fixed order: 0 Atk, 1 HP, 2 Def, 3 Mana, 4 Crit, 5 Agi. Each row's parent
    /// object is shown or hidden with it.
    /// </summary>
    public Text[] txtAttribute;
    public Text SetName;
    public HeroEquipItemModel heim = new HeroEquipItemModel();
    public UIButton btnOk;
    /// <summary>
    /// Rows for set bonuses. SetupData indexes them by bonus position, so there must be at least as
    /// many rows as the largest set has bonuses.
    /// </summary>
    public List<Text> listSetSubAttText = new List<Text>();
    #endregion

    private void Start()
    {
        btnOk.SetUpEvent(OnHide);
    }
    public void OnHide()
    {
        gameObject.SetActive(false);
        // Pops the entry pushed by SetupData. Calling this without that push would remove some
        // other panel's entry.
        UIMainMenu.Instance.CurrentUI.Pop();
    }

    #region -------------------------- Setup Data --------------------------

    public void SetupData(HeroEquipItemModel heim)
    {
        Debug.Log("???????????????????");
        UIMainMenu.Instance.CurrentUI.Push(HOME_PANEL_UI.panelTransmuteSussces);
        gameObject.SetActive(true);
        
        Icon.sprite = AssetBundleController.Instance.LoadFromBundleItem("items_" + heim.shortCode);

        strName.color = ToolsHelper.GetItemNameColor(heim.shortCode);
        strName.text = Language.GetKey(heim.shortCode);

        // The text is the same in both branches; only its color changes. It is white when the
        // selected hero meets the level and red otherwise.
        if (DataManager.Instance.HeroSelected.level >= heim.requiredLevel)
        {
            strDes.color = Color.white;
            strDes.text = Language.GetKey("TXT_REQUIRED_LEVEL") + heim.requiredLevel;
        }
        else
        {
            strDes.color = Color.red;
            strDes.text = Language.GetKey("TXT_REQUIRED_LEVEL") + heim.requiredLevel;
        }

        if (heim.setname != string.Empty)
        {
            SetName.transform.parent.gameObject.SetActive(true);
            SetName.gameObject.SetActive(true);
            SetName.text = Language.GetKey("EQUIP_SET_" + heim.setname);

            // Gathers the bonuses whose setName matches this item's set and sorts them by number
            // in ascending order. Bonuses numbered 4, 2 and 6 fill rows 0, 1 and 2 as 2, 4, 6.
            List<BonusSetNameModel> listBonusOr = new List<BonusSetNameModel>();
            for (int i = 0; i < DataManager.Instance.ListBonusSetNameModel.Count; i++)
            {
                if (DataManager.Instance.ListBonusSetNameModel[i].setName == heim.setname)
                {
                    listBonusOr.Add(DataManager.Instance.ListBonusSetNameModel[i]);

                }
            }

            List<BonusSetNameModel> listBonus = listBonusOr.OrderBy(o => o.number).ToList();
            // Hides every row first, so rows left over from a set with more bonuses don't stay on
            // screen.
            for (int i = 0; i < listSetSubAttText.Count; i++)
            {
                listSetSubAttText[i].gameObject.SetActive(false);
            }
            for (int j = 0; j < listBonus.Count; j++)
            {
                listSetSubAttText[j].gameObject.SetActive(true);
                listSetSubAttText[j].text = listBonus[j].GetBunusSetString();
                listSetSubAttText[j].color = Color.white;
            }
        }
        else
        {
            SetName.gameObject.SetActive(false);

            for (int i = 0; i < listSetSubAttText.Count; i++)
            {
                listSetSubAttText[i].gameObject.SetActive(false);
            }
        }

        // A stat of exactly zero hides its whole row instead of showing "0".
        if (heim.Atk != 0)
        {
            txtAttribute[0].transform.parent.gameObject.SetActive(true);
            txtAttribute[0].text = heim.Atk.ToString();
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
    #endregion
}
