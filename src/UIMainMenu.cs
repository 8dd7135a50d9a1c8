/*
 * The main menu's hub (scene 1). It shows the player's figures on the home screen and opens the
 * panels from its buttons. CurrentUI is the stack of what is open, with home at its bottom: a home
 * button pushes its panel and starts Fading, whose CheckActive(false, RequestStack) hides the home
 * buttons and opens the panel on top; a panel's back button fades again and CheckActive(true)
 * closes it and brings home back. It also holds the yes/no and OK dialogs, the loading overlay,
 * the first-recharge offer and the device's Back key (Escape), which closes what is on top.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIMainMenu : MonoBehaviour, ISubcribeText
{
    public static UIMainMenu Instance { get; private set; }

    /// <summary>
    /// What is open, top last. Home stays at the bottom, so Peek always has an entry.
    /// </summary>
    public Stack<HOME_PANEL_UI> CurrentUI = new Stack<HOME_PANEL_UI>();

    [Header("Home")]
    public Text txtPlayerName;
    public Image PlayerAvatar;
    public Text txtPlayerLevel;
    public Text txtGold;
    public Text txtDiamond;
    public Text txtStamina;
    public Sprite iconGold;
    public GameObject BottomLeftObject;

    [Header("Home Button")]
    public UIButton BtnHero;
    public UIButton BtnCampaign;
    public UIButton BtnInventory;
    public UIButton BtnShop;
    public UIButton BtnTransmute;
    public UIButton BtnAstrology;
    public UIButton BtnSetting;

    [Header("Panel")]
    public MainTutorial uiTutorial;
    public UISelectHero UISelectHero;
    public UICampaign UICampaign;
    public UILevelDetail uiLevelDetail;
    public UIInventory UIInventory;
    public UIShopManager UIShopManager;
    public UITransmute UITransmute;
    public UIAstrology UIAstrology;
    public UISetting UISetting;
    public OpenChestAnimation OpenChestAnimation;
    public PanelReward PanelReward;
    public LoadingSceneController LoadingSceneController;
    public GameObject PanelLoading;

    [Header("Dialog")]
    public GameObject DialogYesNo;
    public Text TxtDialogYesNo;
    public UIButton btnYes;
    public UIButton btnNo;
    public GameObject DialogOk;
    public Text TxtDialogOk;
    public UIButton btnOk;

    [Header("First Recharge")]
    public UIButton BtnFirstRecharge;
    public GameObject EffectFirstRecharge;
    public GameObject PanelFirstRecharge;
    public UIButton BtnCloseFirstRecharge;
    public ToolTipFirstRecharge ToolTipFirstRecharge;

    /// <summary>
    /// Set while the chest-opening animation plays, so the Back key does nothing.
    /// </summary>
    public bool SuspendBack;

    /// <summary>
    /// The tab the shop shows when it opens or is clicked.
    /// </summary>
    public TYPE_SHOP CurrentTypeShop { get; set; }

    private bool isInitFirstRecharge;

    void Awake()
    {
        Instance = this;
        CurrentUI.Push(HOME_PANEL_UI.home);
    }

    IEnumerator Start()
    {
        // A level left through the pause panel keeps timeScale 0.
        Time.timeScale = 1f;

        BtnHero.SetUpEvent(OnBtnHeroClick);
        BtnCampaign.SetUpEvent(OnBtnCampaignClick);
        BtnInventory.SetUpEvent(OnBtnInventoryClick);
        BtnShop.SetUpEvent(OnBtnShopClick);
        BtnTransmute.SetUpEvent(OnBtnTransmuteClick);
        BtnAstrology.SetUpEvent(OnBtnAstrologyClick);
        BtnSetting.SetUpEvent(OnBtnSettingClick);
        BtnFirstRecharge.SetUpEvent(OnBtnFirstRechargeClick);
        BtnCloseFirstRecharge.SetUpEvent(HideFirstRecharge);

        UpdateHomeFigures();
        BtnFirstRecharge.gameObject.SetActive(DataManager.Instance.ItemIAPStart != null);
        CheckButtonFirstRecharge();

        SoundController.Instance.PlayMusic(AssetBundleController.Instance.LoadFromBundleSound("0_Home"), 1, true);

        // The tutorial's Start hides its eyes and listens to them, so it must run first.
        yield return null;

        int chap = DataManager.Instance.TutorialChap;
        if (chap == 1 || chap == 2 || chap == 3 || chap == 15 || chap == 17)
        {
            uiTutorial.ShowBlinkEyes();
        }
        else if (GameManager.Instance.IsBackFromGamePlay)
        {
            // Next on the victory screen: the campaign pages to the map it chose.
            OnBtnCampaignClick();
        }
        GameManager.Instance.IsBackFromGamePlay = false;
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            OnBackKey();
        }
    }

    #region Home

    void UpdateHomeFigures()
    {
        txtPlayerName.text = DataManager.Instance.GetPlayerName();
        PlayerAvatar.sprite = GameManager.Instance.PlayerAvatar;
        txtPlayerLevel.text = DataManager.Instance.GetPlayerLevel().ToString();
        OnUpdateGoldText();
        OnUpdateDiamondText();
        OnUpdateStaminaText();
    }

    public void OnUpdateGoldText()
    {
        txtGold.text = FormatMoney(DataManager.Instance.GetPlayerGold());
    }

    public void OnUpdateDiamondText()
    {
        txtDiamond.text = FormatMoney(DataManager.Instance.GetPlayerDiamond());
    }

    string FormatMoney(long value)
    {
        return value >= 10000 ? ConvertMoney.FormatMoney(value) : value.ToString();
    }

    public void OnUpdateStaminaText()
    {
        txtStamina.text = (int)DataManager.Instance.PlayerData.Energy.get() + "/" + DataManager.Instance.PlayerData.MaxStamina;
    }

    public void UpdatePlayerName(string name)
    {
        DataManager.Instance.UpdatePlayerName(name);
        txtPlayerName.text = name;
    }

    public void OnBtnHeroClick()
    {
        ShowPanel(HOME_PANEL_UI.hero);
    }

    public void OnBtnCampaignClick()
    {
        ShowPanel(HOME_PANEL_UI.campaign);
    }

    public void OnBtnInventoryClick()
    {
        ShowPanel(HOME_PANEL_UI.inventory);
    }

    public void OnBtnShopClick()
    {
        ShowPanel(HOME_PANEL_UI.shop);
    }

    public void OnBtnTransmuteClick()
    {
        ShowPanel(HOME_PANEL_UI.transmute);
    }

    public void OnBtnAstrologyClick()
    {
        ShowPanel(HOME_PANEL_UI.astrology);
    }

    public void OnBtnSettingClick()
    {
        UISetting.SetupData();
    }

    #endregion

    #region Panel

    /// <summary>
    /// Closes what is open down to home, puts the panel on the stack and fades; the fade then
    /// calls CheckActive(false, RequestStack).
    /// </summary>
    void ShowPanel(HOME_PANEL_UI type)
    {
        while (CurrentUI.Count > 1)
        {
            CurrentUI.Pop();
        }
        CurrentUI.Push(type);
        Fading.Instance.SetFading(1, false);
    }

    /// <summary>
    /// Called by Fading when the screen is covered. true: back home, the open panel is hidden and
    /// the stack goes down to home. false: the home buttons and the panels are hidden before the
    /// callback opens the panel on top.
    /// </summary>
    public void CheckActive(bool active, UnityAction callback = null)
    {
        HideAllPanels();
        if (active)
        {
            while (CurrentUI.Count > 1)
            {
                CurrentUI.Pop();
            }
            UpdateHomeFigures();
        }
        BottomLeftObject.SetActive(active);
        if (callback != null)
        {
            callback();
        }
    }

    void HideAllPanels()
    {
        UISelectHero.gameObject.SetActive(false);
        UICampaign.gameObject.SetActive(false);
        UIInventory.gameObject.SetActive(false);
        UIShopManager.gameObject.SetActive(false);
        UITransmute.gameObject.SetActive(false);
        UIAstrology.gameObject.SetActive(false);
        uiLevelDetail.gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the panel on top of CurrentUI with the data it shows.
    /// </summary>
    public void RequestStack()
    {
        int chap = DataManager.Instance.TutorialChap;
        switch (CurrentUI.Peek())
        {
            case HOME_PANEL_UI.hero:
                UISelectHero.gameObject.SetActive(true);
                // The tutorial's hand was on the hero button: its next line follows.
                if ((chap == 3 || chap == 15 || chap == 17) && uiTutorial.CountTime == 1)
                {
                    uiTutorial.HideTutorialOnBtnHero();
                    uiTutorial.OnShowTutorial();
                }
                break;
            case HOME_PANEL_UI.campaign:
                UICampaign.gameObject.SetActive(true);
                // The tutorial's map of each chapter: map 0 in chapter 2, map 1 in 14, map 2 in 16.
                if (chap == 2)
                {
                    uiTutorial.ShowTutorialOnSelectMap1();
                }
                else if (chap == 14)
                {
                    uiTutorial.ShowTutorialOnSelectMap2();
                }
                else if (chap == 16)
                {
                    uiTutorial.ShowTutorialOnSelectMap3();
                }
                break;
            case HOME_PANEL_UI.inventory:
                UIInventory.gameObject.SetActive(true);
                RequestData.Instance.GetInventory();
                break;
            case HOME_PANEL_UI.shop:
                UIShopManager.InitCashShop();
                if (CurrentTypeShop == TYPE_SHOP.TYPE_IAP)
                {
                    UIShopManager.InitIAPShop();
                }
                UIShopManager.gameObject.SetActive(true);
                break;
            case HOME_PANEL_UI.transmute:
                UITransmute.gameObject.SetActive(true);
                UITransmute.InitListTransmuteNormal();
                break;
            case HOME_PANEL_UI.astrology:
                UIAstrology.gameObject.SetActive(true);
                UIAstrology.InitListLevelAstrology();
                break;
        }
    }

    /// <summary>
    /// The yes of the "not enough runestone / soulstone / level" popups: the hero panel gives way
    /// to the campaign.
    /// </summary>
    public void ShowCampaign()
    {
        HideDialogYesNo();
        ShowPanel(HOME_PANEL_UI.campaign);
    }

    /// <summary>
    /// A map row of a material's sources: the campaign opens on that map's chapter.
    /// </summary>
    public void ShowCampaignFromTransmuteUI(int mapIndex)
    {
        UITransmute.OnHidePanelToolTip();
        GameManager.Instance.CurrentSelectedMap = mapIndex;
        ShowPanel(HOME_PANEL_UI.campaign);
    }

    /// <summary>
    /// The shop link of a material's sources: the shop opens on the Material tab with that item
    /// selected and its purchase asked.
    /// </summary>
    public IEnumerator ShowShopFromTransmuteUI(string shortCode)
    {
        UITransmute.OnHidePanelToolTip();
        UIShopManager.CurrentSelect = shortCode;
        CurrentTypeShop = TYPE_SHOP.TYPE_MATERIAL;
        ShowPanel(HOME_PANEL_UI.shop);
        yield break;
    }

    /// <summary>
    /// Gold, diamonds and stamina come in the shop's in-app packs.
    /// </summary>
    public void AddGold()
    {
        ShowShopIAP();
    }

    public void AddDiamond()
    {
        ShowShopIAP();
    }

    public void AddStamina()
    {
        ShowShopIAP();
    }

    void ShowShopIAP()
    {
        HideDialogYesNo();
        CurrentTypeShop = TYPE_SHOP.TYPE_IAP;
        ShowPanel(HOME_PANEL_UI.shop);
    }

    /// <summary>
    /// Back to the login scene, which loads the player's data again (after a lost connection or
    /// a switch of account).
    /// </summary>
    public void ReloadScene()
    {
        SceneManager.LoadScene(0);
    }

    #endregion

    #region Dialog

    /// <summary>
    /// Yes runs the action (callers close the dialog with HideDialogYesNo); No closes it. A second
    /// call replaces the text and the action.
    /// </summary>
    public void ShowPopupYesNo(string text, UnityAction actionYes)
    {
        DialogYesNo.SetActive(true);
        TxtDialogYesNo.text = text;

        btnYes.SetUpEvent(actionYes, false);
        btnNo.SetUpEvent(HideDialogYesNo, false);
    }

    public void HideDialogYesNo()
    {
        DataManager.Instance.isConnectingServer = false;
        btnYes.SetUpEvent(null, false);
        DialogYesNo.SetActive(false);
        btnNo.SetUpEvent(null, false);
    }

    /// <summary>
    /// Closes the yes/no dialog first, so only one of the two is visible.
    /// </summary>
    public void ShowDialogOk(string text, UnityAction actionOk)
    {
        DialogYesNo.SetActive(false);
        DialogOk.SetActive(true);
        TxtDialogOk.text = text;

        btnOk.SetUpEvent(actionOk, false);
    }

    public void HideDialogOk()
    {
        DialogOk.SetActive(false);
    }

    #endregion

    #region First Recharge

    /// <summary>
    /// The offer's glow shows while the first-recharge pack is on sale.
    /// </summary>
    public void CheckButtonFirstRecharge()
    {
        EffectFirstRecharge.SetActive(DataManager.Instance.ItemIAPStart != null);
    }

    /// <summary>
    /// Shows the first-recharge pack: its equipment, fetched once, and their set bonus.
    /// </summary>
    public void OnBtnFirstRechargeClick()
    {
        CurrentUI.Push(HOME_PANEL_UI.firstRecharge);
        PanelFirstRecharge.SetActive(true);
        if (!isInitFirstRecharge)
        {
            isInitFirstRecharge = true;
            foreach (string shortCode in DataManager.Instance.ItemIAPStart.listEquipments)
            {
                RequestData.Instance.GetItemByShortCode(shortCode, (item) =>
                {
                    ToolTipFirstRecharge.InitItem(item);
                    if (!string.IsNullOrEmpty(item.setname))
                    {
                        ToolTipFirstRecharge.SetupDataSetText(item.setname);
                    }
                });
            }
        }
        ToolTipFirstRecharge.OnShow();
    }

    public void HideFirstRecharge()
    {
        PanelFirstRecharge.SetActive(false);
        ToolTipFirstRecharge.OnHide();
        CurrentUI.Pop();
    }

    #endregion

    #region Back Key

    /// <summary>
    /// A dialog answers as its No or OK button would; otherwise what is on top of CurrentUI
    /// closes as its own close button would.
    /// </summary>
    void OnBackKey()
    {
        if (SuspendBack || !Fading.Instance.CanUsingBack)
        {
            return;
        }
        if (DialogOk.activeSelf)
        {
            UnityAction actionOk = btnOk.GetAction();
            if (actionOk != null)
            {
                actionOk();
            }
            return;
        }
        if (DialogYesNo.activeSelf)
        {
            HideDialogYesNo();
            return;
        }
        switch (CurrentUI.Peek())
        {
            case HOME_PANEL_UI.hero:
                UISelectHero.OnHide();
                break;
            case HOME_PANEL_UI.campaign:
                UICampaign.OnHide();
                break;
            case HOME_PANEL_UI.inventory:
                UIInventory.OnHide();
                break;
            case HOME_PANEL_UI.shop:
                UIShopManager.OnHide();
                break;
            case HOME_PANEL_UI.transmute:
                UITransmute.OnHide();
                break;
            case HOME_PANEL_UI.astrology:
                UIAstrology.OnHide();
                break;
            case HOME_PANEL_UI.setting:
                UISetting.OnHide();
                break;
            case HOME_PANEL_UI.changeName:
                // Only when its close button is offered (not during the tutorial).
                if (uiTutorial.uiChangeName.btnClose.gameObject.activeSelf)
                {
                    uiTutorial.uiChangeName.OnHide();
                }
                break;
            case HOME_PANEL_UI.changeAvatar:
                UISetting.HideChangeAvatar();
                break;
            case HOME_PANEL_UI.credit:
                UISetting.HideCredits();
                break;
            case HOME_PANEL_UI.panelEquipItem:
                UISelectHero.uiEquipItemSlot.OnHide();
                break;
            case HOME_PANEL_UI.popUpDetailSkill:
                UISelectHero.PanelSkillDetail.OnHide();
                break;
            case HOME_PANEL_UI.updatePromoteDetail:
                UISelectHero.UpdatePromoteDetail.OnBtnOkClick();
                break;
            case HOME_PANEL_UI.popUpSellItem:
                UIInventory.PanelSellItem.GetComponent<PanelSellItem>().OnHide();
                break;
            case HOME_PANEL_UI.popUpConfirmOpenChest:
                UIInventory.PanelConfirmOpenChest.GetComponent<PanelUseChest>().OnHide();
                break;
            case HOME_PANEL_UI.panelOpenedChest:
                PanelReward.ConfirmClick();
                break;
            case HOME_PANEL_UI.panelTransmuteToolTip:
                UITransmute.OnHidePanelToolTip();
                break;
            case HOME_PANEL_UI.panelTransmuteSussces:
                UITransmute.UITransmuteItemDetail.OnHide();
                break;
            case HOME_PANEL_UI.levelDetail:
                uiLevelDetail.OnHide();
                break;
            case HOME_PANEL_UI.firstRecharge:
                HideFirstRecharge();
                break;
        }
    }

    #endregion
}
