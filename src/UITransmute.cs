/*
 * Drives the transmute panel as a singleton. The tab scripts read and write its shared state:
 * CurrentType, CurrentStack, CurrentClass, CurrentRarely and ModeTransmute.
 * InitListTransmuteNormal builds one ItemNormal row per model in DataManager, then calls
 * NormalModeOnClick, which clicks the first tabs so the filters run. The filters show or hide rows
 * and resize the list container. The public update methods take material counts, an apply flag, a
 * cooldown time or item JSON and push them into the material slots, the Apply button, the
 * countdown text and the center tooltip.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SimpleJSON;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class UITransmute : UIControler
{

    public UITransmuteItemDetail UITransmuteItemDetail;
    /// <summary>
    /// Assigned in Awake; the tab scripts reach this panel only through it.
    /// </summary>
    public static UITransmute Instance { get; private set; }

    public UIButton btnNormal, btnAdvance;
    public SkeletonGraphic EffectSucces;
    /// <summary>
    /// The tab arrays are matched to items by GameObject name, and to icon sprites by index.
    /// </summary>
    public GameObject[] NormarlTopButton;
    public GameObject[] NormarlStackTopButton;
    public GameObject[] AdvanceTopButton;
    public GameObject ListButtonNormal, ListButtonAdvance, ListButtonNormalStack;
    public GameObject ModeAdvance, ModeNormal;
    public GameObject[] btnTabRight;
    public GameObject btnGem, btnSkill;
    /// <summary>
    /// These four arrays form one slot per material and are indexed together. ResetListItemmaterial
    /// loops over ListItemPieces.Length, so ListMaxItems and ListCurrentItems must be at least that
    /// long.
    /// </summary>
    public Image[] ListItemPieces;
    public Text[] ListCurrentItems;
    public Text[] ListMaxItems;
    public GameObject[] ListCraftEffect;
    public GameObject CenterCraftEffect;
    public Image ItemMark;
    public Text CoolDownTime;
    public Text txtDiamondCooldown, txtGold, txtDiamond, txtAmulet, txtPercent, txtSuccessRate;
    public UIButton cbxUseAmulet, btnApply, btnResetTime;
    public Sprite TopTabOn, TopTabOff, RightTabOn, RightTabOff;
    public Sprite[] IconRightTabOn, IconRightTabOff, IconStackTopOff, IconStackTopOn;
    public Sprite btnApplyOn, btnApplyOff;
    public GameObject itemNormalTransmutePrf, itemAdvanceTransmutePrf;
    public Transform NormalTransmuteParent, AdvanceTransmuteParent;
    public List<ItemNormal> ListItemNormal;
    public List<ItemAdvance> ListItemAdvance;
    /// <summary>
    /// The filter state is stored as strings and compared against item model fields and tab
    /// GameObject names, so the spellings must match exactly.
    /// </summary>
    public string CurrentStack;
    public string CurrentClass;
    public string CurrentType;
    public int CurrentRarely;
    public string ModeTransmute;
    public Sprite ItemMaterialDefault;
    public Sprite[] OnOfBg;
    /// <summary>
    /// Sent to the server when Apply is clicked.
    /// </summary>
    public string currentShortCode;
    /// <summary>
    /// Null means no item is chosen. UpdateCurrentMaterial sets it, ResetListItemmaterial clears
    /// it, and the center tooltip reads it.
    /// </summary>
    public HeroEquipItemModel SelectedItem;
    private GameObject _goItem;
    public bool finnishInnit;
    private Vector3 resetPosAdvance;
    void Awake()
    {
        // Instance is set before the object deactivates itself, so other scripts can reach the
        // panel while it is hidden.
        Instance = this;
        gameObject.SetActive(false);
    }
    public override void Start()
    {
        base.Start();

        // The mode must be set before NormalModeOnClick runs, because TabRight branches on it.
        ModeTransmute = "Normal";
        btnNormal.SetUpEvent(NormalModeOnClick);
        btnAdvance.SetUpEvent(AdvanceModeOnClick);
        cbxUseAmulet.SetUpEvent(CheckboxAmulet);
        btnApply.SetUpEvent(ApplyCraftOnClick);
        btnResetTime.SetUpEvent(ResetTimeCooldown);
        CurrentStack = StackTabTop.Weapon.ToString();
        CurrentType = RightTabEnum.Equipment.ToString();
        CurrentClass = "All";
        NormalModeOnClick();
        // The tab clicks above already reset the materials; the Apply button stays disabled until
        // UpdateFlag receives a nonzero flag.
        btnApply.OnDisableButton();

        DetailCenterItem.SetUpEvent(OnDetailCenterItemClick);
    }

    public override void OnHide()
    {
        base.OnHide();
        CurrentStack = StackTabTop.Weapon.ToString();
        CurrentType = RightTabEnum.Equipment.ToString();
        CurrentClass = "All";
        // Only the list is replaced; the row objects stay under NormalTransmuteParent. Filters and
        // notifications see no rows until InitListTransmuteNormal runs again.
        ListItemNormal = new List<ItemNormal>();
        ResetListItemmaterial();
    }
    public void OnEnable()
    {
        UIMainMenu.Instance.EffectFirstRecharge.SetActive(false);
    }
    public void OnDisable()
    {
        // The null check covers the case where OnDisable runs after UIMainMenu has no instance.
        if (UIMainMenu.Instance != null)
        {
            UIMainMenu.Instance.CheckButtonFirstRecharge();
        }
    }

    #region DetailCenter
    [Header("ToolTip")]

    public UIButton DetailCenterItem;
    public TooltipTransmuteItemCenter tooltipTransmuteItemCenter;
    public GameObject panelToolTip;
    public GameObject ToolTipItemCenter;
    public GameObject MaterialDetail;
    public MaterialDetail materialDetail;

    /// <summary>
    /// Pops the entry pushed by OnShowPanelToolTip, so the two calls must be paired.
    /// </summary>
    public void OnHidePanelToolTip()
    {
        panelToolTip.SetActive(false);
        UIMainMenu.Instance.CurrentUI.Pop();        
    }

    void OnDetailCenterItemClick()
    {
        if (SelectedItem != null)
        {
            OnShowPanelToolTip(0);
        }
    }

    /// <summary>
    /// Type 0 shows the center item tooltip and type 1 shows the material detail. Any other value
    /// still pushes onto the UI stack but shows nothing, so it still needs a matching pop.
    /// </summary>
    public void OnShowPanelToolTip(int type)
    {
        UIMainMenu.Instance.CurrentUI.Push(HOME_PANEL_UI.panelTransmuteToolTip);
        switch (type)
        {
            case 0:
                panelToolTip.SetActive(true);
                tooltipTransmuteItemCenter.gameObject.SetActive(true);
                MaterialDetail.SetActive(false);
                break;
            case 1:
                panelToolTip.SetActive(true);
                tooltipTransmuteItemCenter.gameObject.SetActive(false);
                MaterialDetail.SetActive(true);
                break;
            default:
                break;
        }
    }

    #endregion
    public void HideAllNotification()
    {
        if (ListItemNormal.Count > 0)
        {
            foreach (var item in ListItemNormal)
            {
                item.BtnItemClick.HideNotification();
            }
        }
        for (int i = 0; i < NormarlTopButton.Length; i++)
        {
            // GetComponentInChildren also checks the object itself, so the button may sit on the
            // tab or on a child.
            NormarlTopButton[i].GetComponentInChildren<UIButton>().HideNotification();
        }
        for (int i = 0; i < NormarlStackTopButton.Length; i++)
        {
            NormarlStackTopButton[i].GetComponentInChildren<UIButton>().HideNotification();
        }
        for (int i = 0; i < btnTabRight.Length; i++)
        {
            btnTabRight[i].GetComponentInChildren<UIButton>().HideNotification();
        }
    }
    /// <summary>
    /// Only turns badges on, never off. Calling HideAllNotification first gives a fresh state.
    /// </summary>
    public void ShowAllNotification()
    {
        if (ListItemNormal.Count > 0)
        {
            foreach (var item in ListItemNormal)
            {                              
                // Only items with enough materials get a badge, and so do their tabs.
                if (DataManager.Instance.CheckITenEnoughMaterial(item.itemNormalModel.shortCode))
                {
                    item.BtnItemClick.ShowNotification();
                    // Items whose class is not "All" are flagged under the Book tab and the class
                    // tab with the same name.
                    if (item.itemNormalModel.classItem != Class.All.ToString())
                    {                       
                        for (int i = 0; i < btnTabRight.Length; i++)
                        {
                            if (btnTabRight[i].name == RightTabEnum.Book.ToString())
                            {
                                btnTabRight[i].GetComponentInChildren<UIButton>().ShowNotification();
                                break;
                            }
                        }

                        for (int i = 0; i < NormarlTopButton.Length; i++)
                        {
                            if (NormarlTopButton[i].name == item.itemNormalModel.classItem)
                            {
                                NormarlTopButton[i].GetComponentInChildren<UIButton>().ShowNotification();
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Items with class "All" are flagged under the Equipment tab and the stack
                        // tab whose name equals their stackItem.
                        for (int i = 0; i < btnTabRight.Length; i++)
                        {
                            if (btnTabRight[i].name == RightTabEnum.Equipment.ToString())
                            {
                                btnTabRight[i].GetComponentInChildren<UIButton>().ShowNotification();
                                break;
                            }
                        }
                        for (int i = 0; i < NormarlStackTopButton.Length; i++)
                        {
                            if (NormarlStackTopButton[i].name == item.itemNormalModel.stackItem)
                            {
                                NormarlStackTopButton[i].GetComponentInChildren<UIButton>().ShowNotification();
                                break;
                            }
                        }
                    }                   
                }
            }
        }
    }



    void ResetTimeCooldown()
    {
        RequestData.Instance.DeleteTimeCoolDown(TYPE_ACTION_COOLDOWN.NORMAL_TRANSMUTE.ToString());
    }

    void NormalModeOnClick()
    {
        ModeTransmute = HandlerModeTransmute.Normal.ToString();
        ListButtonNormalStack.SetActive(true);
        ListButtonNormal.SetActive(false);
        ListButtonAdvance.SetActive(false);
        btnGem.SetActive(false);
        btnSkill.SetActive(false);
        btnNormal.GetComponent<Image>().sprite = TopTabOn;
        btnAdvance.GetComponent<Image>().sprite = TopTabOff;
        ModeAdvance.SetActive(false);
        // The list that is not in use is hidden by scaling it to zero instead of deactivating it.
        NormalTransmuteParent.localScale = Vector3.one;
        AdvanceTransmuteParent.localScale = Vector3.zero;
        // Order matters. The stack tab click filters with the previous CurrentType. The right tab
        // click then sets the type and, for Equipment in Normal mode, clicks the stack tab again,
        // so the final filter uses the new type.
        NormarlStackTopButton[0].GetComponent<TabClassNormalStack>().TabOnclick();
        btnTabRight[0].GetComponent<TabRight>().TabOnclick();
    }
    void AdvanceModeOnClick()
    {
        ModeTransmute = HandlerModeTransmute.Advance.ToString();
        ListButtonNormal.SetActive(false);
        ListButtonAdvance.SetActive(true);
        ListButtonNormalStack.SetActive(false);
        btnGem.SetActive(true);
        btnSkill.SetActive(true);
        btnNormal.GetComponent<Image>().sprite = TopTabOff;
        btnAdvance.GetComponent<Image>().sprite = TopTabOn;
        ModeAdvance.SetActive(true);
        ModeNormal.SetActive(false);
        NormalTransmuteParent.localScale = Vector3.zero;
        AdvanceTransmuteParent.localScale = Vector3.one;
        // The first advance tab's name must parse as an integer, or the click throws.
        AdvanceTopButton[0].GetComponent<TabReralyAdvance>().TabOnclick();
        btnTabRight[0].GetComponent<TabRight>().TabOnclick();
    }

    void CheckboxAmulet()
    {

    }
    void ApplyCraftOnClick()
    {
        RequestData.Instance.ApplyNormalTransmute(currentShortCode);
    }
    public void InitListTransmuteNormal()
    {
        // Destroy is deferred to the end of the frame, so childCount and GetChild(i) stay valid
        // while this loop runs.
        for (int i = 0; i < NormalTransmuteParent.childCount; i++)
        {
            Destroy(NormalTransmuteParent.GetChild(i).gameObject);
        }
        for (int i = 0; i < AdvanceTransmuteParent.childCount; i++)
        {
            Destroy(AdvanceTransmuteParent.GetChild(i).gameObject);
        }
        for (int i = 0; i < ListCraftEffect.Length; i++)
        {
            ListCraftEffect[i].SetActive(false);
        }
        CenterCraftEffect.SetActive(false);
        ListItemNormal = new List<ItemNormal>();
        int number = DataManager.Instance.ListItemNormalTransmuteModel.Count;

        for (int i = 0; i < number; i++)
        {
            _goItem = Instantiate(itemNormalTransmutePrf, Vector3.zero, default(Quaternion));
            // Scale is reset after parenting, so each row keeps its prefab size under the
            // container.
            _goItem.transform.SetParent(NormalTransmuteParent);
            // Rows are named by shortCode, one per model, in DataManager order.
            _goItem.name = DataManager.Instance.ListItemNormalTransmuteModel[i].shortCode;
            _goItem.transform.localScale = Vector3.one;
            _goItem.GetComponent<ItemNormal>().SetData(DataManager.Instance.ListItemNormalTransmuteModel[i]);
            ListItemNormal.Add(_goItem.GetComponent<ItemNormal>());
        }
        // The layout assumes 4 items per row and 150 units per row, and resizes only at 20 or more
        // items. For 22 items, 22/4 = 5 by integer division, which is more than 4, so the height
        // is (5+1)*150 = 900 and y is -450. For 19 items, 19/4 = 4 and the size is left unchanged.
        if ((number / 4) > 4)
        {
            float sizeItem = (Mathf.RoundToInt(number / 4) + 1) * 150;
            NormalTransmuteParent.GetComponent<RectTransform>().sizeDelta = new Vector2(788, sizeItem);
            NormalTransmuteParent.localPosition = new Vector3(0, -sizeItem / 2, 0);
        }
        // NormalModeOnClick applies the first tabs' filters to the new rows before notifications
        // are computed.
        NormalModeOnClick();
        finnishInnit = true;       
        ShowAllNotification();
    }

    public void InitListTransmuteAdvance()
    {
        ListItemAdvance = new List<ItemAdvance>();   
    }
    IEnumerator ShowHideEffectSuccess()
    {
        EffectSucces.gameObject.SetActive(true);
        // Re-initialises the skeleton and plays "animation" once on track 0. The object is hidden
        // after a fixed 3 seconds, whatever the animation's length.
        EffectSucces.Initialize(true);
        EffectSucces.AnimationState.SetAnimation(0, "animation", false);
        yield return new WaitForSeconds(3);
        EffectSucces.gameObject.SetActive(false);
    }
    public void ShowTransmuteFinish()
    {
        // Turning the effect off and on again restarts it even if it is still active from an
        // earlier craft.
        CenterCraftEffect.SetActive(false);
        CenterCraftEffect.SetActive(true);
        StartCoroutine(ShowHideEffectSuccess());
        // The lambda reads SelectedItem when it fires 1 second later, not when it is scheduled.
        DOVirtual.DelayedCall(1, () =>
        {
            UITransmuteItemDetail.SetupData(SelectedItem);
        });
    }

    public void UpdateTimeCooldown(float time)
    {
        // Exactly 0 stops and hides the countdown; any other value shows ModeNormal and counts
        // down into CoolDownTime.
        if (time == 0)
        {
            HideAndResetTimeCoolDown();
        }
        else
        {
            ModeNormal.SetActive(true);           
            // The "CooldownTransmute" key must match the one HideAndResetTimeCoolDown passes to
            // StopCountDown.
            CountDownTime.Instance.CountDown(time, CoolDownTime, () =>
            {
                HideAndResetTimeCoolDown();
            }, "CooldownTransmute");
        }
    }

    public void ClassAndTypeFilter(string classItem, string TypeItem)
    {
        var shownCount = 0;
        FillDataItemDetail();
        if (ListItemNormal.Count > 0)
        {
            for (int i = 0; i < ListItemNormal.Count; i++)
            {
                // Rows of another type are always hidden; within the type, "All" shows every row
                // and any other class shows only exact matches.
                if (ListItemNormal[i].itemNormalModel.type == TypeItem)
                {
                    ListItemNormal[i].gameObject.SetActive(true);
                    if (ListItemNormal[i].gameObject.activeSelf)
                    {
                        if (classItem == "All")
                        {
                            ListItemNormal[i].gameObject.SetActive(true);
                            shownCount++;
                        }
                        else
                        {
                            if (ListItemNormal[i].itemNormalModel.classItem == classItem)
                            {
                                ListItemNormal[i].gameObject.SetActive(true);
                                shownCount++;
                            }
                            else
                            {
                                ListItemNormal[i].gameObject.SetActive(false);
                            }
                        }
                    }
                }
                else
                {
                    ListItemNormal[i].gameObject.SetActive(false);
                }

            }
        }

        // Uses the same sizing rule as initialisation, but based on visible rows. For 24 rows,
        // (6+1)*150 = 1050 with y at -525. For 17 rows, 17/4 = 4, so the default height of 780 at
        // y -20 is used.
        if ((shownCount / 4) > 4)
        {
            float sizeItem = (Mathf.RoundToInt(shownCount / 4) + 1) * 150;
            NormalTransmuteParent.GetComponent<RectTransform>().sizeDelta = new Vector2(788, sizeItem);
            NormalTransmuteParent.localPosition = new Vector3(0, -sizeItem / 2, 0);
        }
        else
        {
            NormalTransmuteParent.GetComponent<RectTransform>().sizeDelta = new Vector2(788, 780);
            NormalTransmuteParent.localPosition = new Vector3(0, -20, 0);
        }
    }
    public void StackAndTypeFilter(string stackItem, string TypeItem)
    {
        var shownCount = 0;
        FillDataItemDetail();
        if (ListItemNormal.Count > 0)
        {
            for (int i = 0; i < ListItemNormal.Count; i++)
            {
                if (ListItemNormal[i].itemNormalModel.type == TypeItem)
                {
                    ListItemNormal[i].gameObject.SetActive(true);
                    if (ListItemNormal[i].gameObject.activeSelf)
                    {
                        // There is no "All" wildcard here; only rows whose stackItem equals the
                        // given stack stay visible.
                        if (ListItemNormal[i].itemNormalModel.stackItem == stackItem)
                        {
                            ListItemNormal[i].gameObject.SetActive(true);
                            shownCount++;
                        }
                        else
                        {
                            ListItemNormal[i].gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    ListItemNormal[i].gameObject.SetActive(false);
                }

            }
        }

        if ((shownCount / 4) > 4)
        {
            float sizeItem = (Mathf.RoundToInt(shownCount / 4) + 1) * 150;
            NormalTransmuteParent.GetComponent<RectTransform>().sizeDelta = new Vector2(788, sizeItem);
            NormalTransmuteParent.localPosition = new Vector3(0, -sizeItem / 2, 0);
        }
        else
        {
            NormalTransmuteParent.GetComponent<RectTransform>().sizeDelta = new Vector2(788, 780);
            NormalTransmuteParent.localPosition = new Vector3(0, -20, 0);
        }
    }
    /// <summary>
    /// Only resets row backgrounds; row visibility stays as the last class or stack filter left it.
    /// </summary>
    public void RarelyAndTypeFilter(int rarely, string TypeItem)
    {           
        FillDataItemDetail();       
    }

    public void FillDataItemDetail()
    {
        for (int i = 0; i < ListItemNormal.Count; i++)
        {
            // Every row goes back to OnOfBg[0]; rows without a background image are skipped.
            if (ListItemNormal[i].bgItem != null)
                ListItemNormal[i].bgItem.sprite = OnOfBg[0];
        }
    }
    public void ResetListItemmaterial()
    {
        btnApply.OnDisableButton();
        SelectedItem = null;
        ItemMark.sprite = ItemMaterialDefault;
        for (int i = 0; i < ListItemPieces.Length; i++)
        {
            ListItemPieces[i].sprite = ItemMaterialDefault;
            // "/0" encodes a maximum of zero, which UpdateCurrentMaterial parses back, so slots
            // stay hidden until a real maximum is written into this text.
            ListMaxItems[i].text = "/" + 0;
            ListCurrentItems[i].text = "0";
            ListMaxItems[i].gameObject.SetActive(false);
            ListCurrentItems[i].gameObject.SetActive(false);
            // An empty shortCode makes the slot's tooltip click do nothing.
            if (ListItemPieces[i].GetComponentInParent<ToolTipItemTransmute>() != null)
                ListItemPieces[i].GetComponentInParent<ToolTipItemTransmute>().shortCode = string.Empty;
        }
        txtGold.text = "0";
        txtDiamond.text = "0";
    }

    /// <summary>
    /// ListMater must not have more entries than there are material slots, or the indexing throws.
    /// </summary>
    public void UpdateCurrentMaterial(List<MaterialNormal> ListMater, int flag, JSONNode nodeInfo)
    {
        for (int i = 0; i < ListMater.Count; i++)
        {
            // The maximum is read back from the "/N" label. For "/5", Split gives "" and "5", so
            // maxInt is 5, and a current count of "3" turns both labels red. A label without '/'
            // or with a non-integer after it throws.
            var maxString = ListMaxItems[i].text;
            var arrayString = maxString.Split('/');
            var maxInt = int.Parse(arrayString[1]);
            ListCurrentItems[i].text = ListMater[i].Number;
            if (maxInt != 0)
            {
                ListMaxItems[i].gameObject.SetActive(true);
                ListCurrentItems[i].gameObject.SetActive(true);
                // Number must be an integer string, or int.Parse throws.
                if (int.Parse(ListMater[i].Number) < maxInt)
                {
                    ListCurrentItems[i].color = Color.red;
                    ListMaxItems[i].color = Color.red;
                }
                else
                {
                    ListCurrentItems[i].color = Color.white;
                    ListMaxItems[i].color = Color.white;
                }
            }
            else {
                ListMaxItems[i].gameObject.SetActive(false);
                ListCurrentItems[i].gameObject.SetActive(false);
            }
            
        }

        // The button state is set before SelectedItem is rebuilt from nodeInfo for the center
        // tooltip.
        UpdateFlag(flag);

        SelectedItem = new HeroEquipItemModel(nodeInfo);
        tooltipTransmuteItemCenter.SetupData(SelectedItem, string.Empty);
    }

    public void UpdateFlag(int flag)
    {
        // Only 0 disables the button; any other flag value enables it.
        if (flag == 0)
        {
            btnApply.enabled = false;
            btnApply.OnDisableButton();
        }
        else
        {
            btnApply.GetComponent<UIButton>().enabled = true;
            btnApply.OnEnableButton();
        }
    }
    public void ApplyNormalTransmuteSuccess(float time)
    {
        // Apply is disabled at once, and the cooldown then starts, or is hidden if time is 0.
        btnApply.OnDisableButton();        
        UpdateTimeCooldown(time);
    }
    public void UpdateRemainMaterial(List<MaterialNormal> ListMater)
    {
        // All effects are cleared first, so only slots present in the new data light up. Label
        // colours are not recalculated here.
        for (int i = 0; i < ListCraftEffect.Length; i++)
        {
            ListCraftEffect[i].SetActive(false);
        }
        for (int i = 0; i < ListMater.Count; i++)
        {
            ListCurrentItems[i].text = ListMater[i].Number;
            // ListCraftEffect must have at least ListMater.Count entries.
            ListCraftEffect[i].SetActive(true);
        }
    }
    public void HideAndResetTimeCoolDown()
    {
        // The text is reset and the named countdown is stopped, so a running countdown cannot
        // write over "00:00".
        CoolDownTime.text = "00:00";
        CountDownTime.Instance.StopCountDown("CooldownTransmute");
        ModeNormal.SetActive(false);
    }
}
