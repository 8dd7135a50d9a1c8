/*
 * Fills and shows one of three tooltip panels for an item. SetupData resolves a short code, either
 * locally for gold or through an asynchronous item request, then picks the Full panel for set
 * items, Noset for other equipment and Normal for the rest, storing the pick in panelTooltip.
 * Pointer enter shows that panel, optionally moving it under the top-level menu or gameplay UI so
 * it draws above other elements. Pointer exit hides it and places it under the parent captured in
 * Start.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ToolTipItem : MonoBehaviour, UnityEngine.EventSystems.IPointerEnterHandler, UnityEngine.EventSystems.IPointerExitHandler
{
    /// <summary>
    /// When true, the panel is reparented on hover and restored on exit; when false it stays in
    /// place and is only shown or hidden.
    /// </summary>
    public bool ChangepanelTooltipParent = true;
    /// <summary>
    /// Parent of this tooltip item, captured in Start; on pointer exit the panel is placed under
    /// this transform.
    /// </summary>
    private Transform startparent;
    public GameObject Full;
    [Header("Full")]
    public Text txtName;
    public Text levelRequire;
    /// <summary>
    /// Six stat rows indexed 0 Atk, 1 HP, 2 Def, 3 Mana, 4 Crit, 5 Agi; each Text's parent object
    /// is the row that is shown or hidden.
    /// </summary>
    public Text[] txtAttribute;
    public Text txtSetName;
    /// <summary>
    /// Set-bonus rows, paired by index with listTextValue; both need at least as many entries as
    /// the set has bonuses.
    /// </summary>
    public List<Text> listText = new List<Text>();
    public List<Text> listTextValue = new List<Text>();

    public GameObject Noset;
    [Header("Noset")]
    public Text NosettxtName;
    public Text NosetlevelRequire;
    public Text[] NosettxtAttribute;

    public GameObject Normal;
    [Header("Normal")]
    public Text NormaltxtName;
    public Text NormallevelRequire;

    /// <summary>
    /// Panel driven by hover events; SetupData replaces it with Full, Noset or Normal.
    /// </summary>
    public GameObject panelTooltip;

    public void Start()
    {
        startparent = this.transform.parent;
    }

    public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if(ChangepanelTooltipParent)
        {
            if (UIMainMenu.Instance != null)
            {
                // If both controllers exist, the gameplay controller below wins because it
                // reparents last.
                panelTooltip.transform.SetParent(UIMainMenu.Instance.gameObject.transform);
            }
            if (UIGamePlayController.Instance != null)
            {
                panelTooltip.transform.SetParent(UIGamePlayController.Instance.gameObject.transform);
            }
            // The last sibling renders on top of its siblings in the canvas.
            panelTooltip.transform.SetAsLastSibling();
        }
        panelTooltip.SetActive(true);
    }

    public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (ChangepanelTooltipParent)
        {
            panelTooltip.transform.SetParent(startparent);
        }
        panelTooltip.SetActive(false);
    }

    public void SetupData(string shortCode)
    {
        // Gold has no item record, so it uses fixed language keys and the Normal panel without a
        // request.
        if(shortCode == "gold")
        {
            panelTooltip = Normal;
            SetUpNormalGold();
        }
        else
        {
            // The panel is chosen only when the callback runs, so until then panelTooltip keeps
            // its previous value.
            RequestData.Instance.GetItemByShortCode(shortCode, (im) =>
            {
                SetupData(im);
            });
        }
    }

    private void SetupData(InventoryModel im)
    {
        // Set items take precedence: an equipment item with a set name still gets the Full panel.
        if (im.setname != string.Empty)
        {
            panelTooltip = Full;
            SetUpFull(im);
        }
        else if (im.type == "Equipment")
        {
            panelTooltip = Noset;
            SetUpNoset(im);
        }
        else
        {
            panelTooltip = Normal;
            SetUpNormal(im);
        }
    }

    private void SetUpFull(InventoryModel heim)
    {
        SetupDataSetText(heim.setname);
        txtName.color = ToolsHelper.GetItemNameColor(heim.shortCode);
        txtName.text = Language.GetKey(heim.shortCode);
        // Level text is grey when the selected hero meets the required level and red otherwise;
        // the text itself is the same in both cases.
        if (DataManager.Instance.HeroSelected.level >= heim.requiredLevel)
        {
            levelRequire.color = new Color(0.32258064f, 0.32258064f, 0.32258064f, 1f);
            levelRequire.text = "(" + Language.GetKey("TXT_REQUIRED_LEVEL") + heim.requiredLevel + ")";
        }
        else
        {
            levelRequire.color = Color.red;
            levelRequire.text = "(" + Language.GetKey("TXT_REQUIRED_LEVEL") + heim.requiredLevel + ")";
        }
        // A zero stat hides its whole row instead of showing 0; negative values are still shown.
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

    /// <summary>
    /// Same steps as SetUpFull without the set section, writing into the Noset panel's fields.
    /// </summary>
    private void SetUpNoset(InventoryModel heim)
    {
        NosettxtName.color = ToolsHelper.GetItemNameColor(heim.shortCode);
        NosettxtName.text = Language.GetKey(heim.shortCode);
        if (DataManager.Instance.HeroSelected.level >= heim.requiredLevel)
        {
            NosetlevelRequire.color = new Color(0.32258064f, 0.32258064f, 0.32258064f, 1f);
            NosetlevelRequire.text = "(" + Language.GetKey("TXT_REQUIRED_LEVEL") + heim.requiredLevel + ")";
        }
        else
        {
            NosetlevelRequire.color = Color.red;
            NosetlevelRequire.text = "(" + Language.GetKey("TXT_REQUIRED_LEVEL") + heim.requiredLevel + ")";
        }
        if (heim.Atk != 0)
        {
            NosettxtAttribute[0].transform.parent.gameObject.SetActive(true);
            NosettxtAttribute[0].text = heim.Atk.ToString();
        }
        else
        {
            NosettxtAttribute[0].transform.parent.gameObject.SetActive(false);
        }
        if (heim.HP != 0)
        {
            NosettxtAttribute[1].transform.parent.gameObject.SetActive(true);
            NosettxtAttribute[1].text = heim.HP.ToString();
        }
        else
        {
            NosettxtAttribute[1].transform.parent.gameObject.SetActive(false);
        }
        if (heim.Def != 0)
        {
            NosettxtAttribute[2].transform.parent.gameObject.SetActive(true);
            NosettxtAttribute[2].text = heim.Def.ToString();
        }
        else
        {
            NosettxtAttribute[2].transform.parent.gameObject.SetActive(false);
        }
        if (heim.Mana != 0)
        {
            NosettxtAttribute[3].transform.parent.gameObject.SetActive(true);
            NosettxtAttribute[3].text = heim.Mana.ToString();
        }
        else
        {
            NosettxtAttribute[3].transform.parent.gameObject.SetActive(false);
        }
        if (heim.Crit != 0)
        {
            NosettxtAttribute[4].transform.parent.gameObject.SetActive(true);
            NosettxtAttribute[4].text = heim.Crit.ToString();
        }
        else
        {
            NosettxtAttribute[4].transform.parent.gameObject.SetActive(false);
        }
        if (heim.Agi != 0)
        {
            NosettxtAttribute[5].transform.parent.gameObject.SetActive(true);
            NosettxtAttribute[5].text = heim.Agi.ToString();
        }
        else
        {
            NosettxtAttribute[5].transform.parent.gameObject.SetActive(false);
        }
    }

    private void SetUpNormal(InventoryModel heim)
    {
        NormaltxtName.color = ToolsHelper.GetItemNameColor(heim.shortCode);
        NormaltxtName.text = Language.GetKey(heim.shortCode);
        // Normal items show their description key (shortCode + "_DES") in the level field instead
        // of a level requirement.
        NormallevelRequire.text = Language.GetKey(heim.shortCode + "_DES");
    }

    private void SetUpNormalGold()
    {
        NormaltxtName.color = ToolsHelper.GetItemNameColor("gold");
        NormaltxtName.text = Language.GetKey("gold");
        NormallevelRequire.text = Language.GetKey("gold_DES");
    }

    /// <summary>
    /// Lists every bonus defined for the set, ordered by how many pieces it needs, and colours each
    /// by whether the selected hero already has enough pieces.
    /// </summary>
    public void SetupDataSetText(string SetName)
    {
        Debug.Log(" SetupDataSetText(string SetName)");
        txtSetName.text = Language.GetKey("EQUIP_SET_" + SetName) + "";
        List<BonusSetNameModel> ListBonusSetNameModel = new List<BonusSetNameModel>();
        for (int i = 0; i < DataManager.Instance.ListBonusSetNameModel.Count; i++)
        {
            if (DataManager.Instance.ListBonusSetNameModel[i].setName == SetName)
            {
                ListBonusSetNameModel.Add(DataManager.Instance.ListBonusSetNameModel[i]);
            }
        }
        // Sorted ascending by number, so bonuses for 4, 2 and 6 pieces appear as 2, 4, 6.
        var SortListBonusSetNameModel = ListBonusSetNameModel.OrderBy(o => o.number).ToList();
        int itemsInSet = DataManager.Instance.HeroSelected.CountItemInset(SetName);
        // All rows are hidden first so rows left over from a larger set do not stay visible.
        for (int i = 0; i < listText.Count; i++)
        {
            listText[i].transform.parent.gameObject.SetActive(false);
        }
        for (int i = 0; i < SortListBonusSetNameModel.Count; i++)
        {
            listText[i].transform.parent.gameObject.SetActive(true);
            listText[i].text = SortListBonusSetNameModel[i].GetBunusSetString();
            listTextValue[i].text = SortListBonusSetNameModel[i].GetBunusSetValue();
            // Active when the hero's count reaches the requirement: with 3 items in the set, the
            // 2-piece bonus is highlighted and the 4-piece bonus stays grey.
            if(itemsInSet >= SortListBonusSetNameModel[i].number)
            {
                Color newCol;
                // Falls back to built-in green and yellow if a hex string fails to parse.
                if (ColorUtility.TryParseHtmlString("#3CE210FF", out newCol))
                {
                    listText[i].color = newCol;
                }
                else
                {
                    listText[i].color = Color.green;
                }

                if (ColorUtility.TryParseHtmlString("#FFDE78FF", out newCol))
                {
                    listTextValue[i].color = newCol;
                }
                else
                {
                    listTextValue[i].color = Color.yellow;
                }
               
            }
            else
            {
                Color newCol = new Color(0.6431373f, 0.6627451f, 0.63529414f, 1f);
                listText[i].color = newCol;
                listTextValue[i].color = newCol;
            }
        }
    }
}
