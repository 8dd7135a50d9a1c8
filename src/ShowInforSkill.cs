/*
 * Runs the skill detail popup. SetData shows an unlocked skill's current and next-level stats with
 * the upgrade cost and piece progress, while SetDataSkillLock shows a locked skill with its learn
 * button. Both push popUpDetailSkill onto UIMainMenu.CurrentUI unless it is already on top, and
 * OnHide pops it. An upgrade goes from UpgradeSkill through a confirmation popup to CheckGold,
 * which sends the request to RequestData. SelectSkill puts UISelectHero into a slot-picking mode,
 * which it shares with OnHide through IsClickUseSkill and the slot list.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class ShowInforSkill : MonoBehaviour {
    public Text NameSkill;

    public Text Description;

    public Image IconSkill;

    public Image IconGold;

    public Text CurrentLevel;

    public Text CurrentDamage;

    public Text CurrentManaCost;

    public Text CurrentCoolDown;

    public Text NextLevel;

    public Text NextDamage;

    public Text NextManaCost;

    public Text NextCoolDown;



    public Text GoldUpgrade;

    public Image ProgressBarItemSkill;
    public Text NumberItemSkill;
    public Text NumberBookUnlock;
	public GameObject TextNote;

    public GameObject arrow;
    public GameObject nextSkill;
    public GameObject progressSkill;
    /// <summary>
    /// Copied from the SetData or SetDataSkillLock argument. It controls whether the use, upgrade
    /// and learn buttons are visible and is passed to the unlock request. SkillOption fills it from
    /// its isHeroUnlock argument.
    /// </summary>
    bool isHeroLock;

    public UIButton BtnUse;
    public UIButton BtnLearn;
    public UIButton BtnUpgrade;

    public int availableUpgradePiece;
    public int requiredUpgradePiece;
    public SkillModelData SkillModelData;
    /// <summary>
    /// Gold needed for the next level, shown in the confirmation text and compared with the
    /// player's gold in CheckCanUpdate.
    /// </summary>
    private int requireGold;
    /// <summary>
    /// Set by CheckCanUpdate from the piece count; UpgradeSkill does nothing while it is false.
    /// </summary>
    private bool canUpgrade;
    private void Awake()
    {
        BtnUse.SetUpEvent(SelectSkill);
        BtnLearn.SetUpEvent(LearnSkill);
        BtnUpgrade.SetUpEvent(UpgradeSkill);
    }

    void LearnSkill()
    {
        // The button is returned to its parent before the unlock request, which sends the SkillID
        // as a string.
        BtnLearn.ReturnParent();
        RequestData.Instance.UnlockSkillBySecret(SkillModelData, SkillModelData.SkillID.ToString(),isHeroLock);
    }

    void UpgradeSkill()
    {
        // Skipped during another server request or when CheckCanUpdate found too few pieces. The
        // confirmation text fills {0} with the gold amount in bold yellow rich text and {1} with
        // the localized gold word, and accepting calls CheckGold.
        if (DataManager.Instance.isConnectingServer || !canUpgrade)
        {
            return;
        }
        UIMainMenu.Instance.ShowPopupYesNo(
            Language.GetKey("UPGRADE_SKILL_REQUIRE")
                .Replace("{0}", "<color=#FFFF00FF><b>" + requireGold + "</b></color>")
                .Replace("{1}", Language.GetKey("GOLD")),
            CheckGold);
    }

    /// <summary>
    /// Diamond counterpart of CheckGold. It hides the detail panel, then either offers AddDiamond
    /// when diamonds are below DiamondCost or closes the dialog and requests the level upgrade.
    /// </summary>
    void CheckDiamond()
    {
        UIMainMenu.Instance.UISelectHero.PanelSkillDetail.OnHide();
        if (DataManager.Instance.PlayerData.Diamond.@get() < SkillModelData.DiamondCost)
        {
            UIMainMenu.Instance.ShowPopupYesNo(Language.GetKey("NOT_ENOUGH_DIAMOND"),AddDiamond);
        }
        else
        {
            UIMainMenu.Instance.HideDialogYesNo();
            RequestData.Instance.UpgradeLevelSkill(SkillModelData.Hero,SkillModelData.SkillID.ToString());
        }
    }


    /// <summary>
    /// The detail panel is hidden before the outcome. With gold below GoldCost, a popup offers
    /// UIMainMenu.AddGold; otherwise the dialog closes and RequestData upgrades the skill by hero
    /// and SkillID.
    /// </summary>
    void CheckGold()
    {
        UIMainMenu.Instance.UISelectHero.PanelSkillDetail.OnHide();
        if (DataManager.Instance.PlayerData.Gold.@get() < SkillModelData.GoldCost)
        {
            var text = Language.GetKey("NOT_ENOUGH_GOLD");
            UIMainMenu.Instance.ShowPopupYesNo(text, UIMainMenu.Instance.AddGold);
        }
        else
        {
            UIMainMenu.Instance.HideDialogYesNo();
            RequestData.Instance.UpgradeLevelSkill(SkillModelData.Hero,SkillModelData.SkillID.ToString());
        }
    }

    void AddDiamond()
    {
        UIMainMenu.Instance.AddDiamond();
    }
    void SelectSkill()
    {

        // Enters slot-picking mode: the first numberSlotSkill entries of listSlotSkill2 are
        // flagged, given the "on" background and told which hero and skill to equip. Slots past
        // that count are left as they were, and OnHide reads IsClickUseSkill to leave this mode.
        UIMainMenu.Instance.UISelectHero.IsClickUseSkill = true;
        BtnUse.ReturnParent();
        for (int i = 0; i < UIMainMenu.Instance.UISelectHero.listSlotSkill2.Count; i++)
        {
            var skill = UIMainMenu.Instance.UISelectHero.listSlotSkill2[i];

            if (i < DataManager.Instance.numberSlotSkill)
            {
                skill.flag = true;
                skill.bgSlot.sprite = UIMainMenu.Instance.UISelectHero.bgSkillOnOff[1];
                Debug.Log(this.SkillModelData.Hero);
                skill.hero = this.SkillModelData.Hero;
                skill.skillToPick = this.SkillModelData.SkillID.ToString();
            }
        }
        // In tutorial chapter 18, once the selected hero's levelUpgrade is 2 or more, the tutorial
        // moves on to the slot-selection step.
        if (DataManager.Instance.TutorialChap == 18 && DataManager.Instance.HeroSelected.levelUpgrade >= 2)
        {
            UIMainMenu.Instance.uiTutorial.ShowTutorialOnSelectSlotUseSkill2();
        }
    }

    /// <summary>
    /// True shows the upgrade side (arrow, next-level stats, upgrade button and piece progress) and
    /// hides learn; false shows only learn.
    /// </summary>
    void ActiveButton(bool isShow)
    {
        arrow.SetActive(isShow);
        nextSkill.SetActive(isShow);
        BtnUpgrade.gameObject.SetActive(isShow);
        BtnLearn.gameObject.SetActive(!isShow);
        progressSkill.SetActive(isShow);
    }

    public void OnHide()
    {
        // Outside slot-picking mode this closes the popup. It pops CurrentUI and sets
        // CurrentSelectIndexSkill to int.MaxValue, so no SkillOption index matches and any option
        // can reopen the panel. It then hides the object, resets the slot flags and backgrounds,
        // and returns the buttons to their parents.
        if (!UIMainMenu.Instance.UISelectHero.IsClickUseSkill)
        {
            UIMainMenu.Instance.CurrentUI.Pop();
            UIMainMenu.Instance.UISelectHero.CurrentSelectIndexSkill = int.MaxValue;
            gameObject.SetActive(false);
            for (int i = 0; i < UIMainMenu.Instance.UISelectHero.listSlotSkill2.Count; i++)
            {
                var skill = UIMainMenu.Instance.UISelectHero.listSlotSkill2[i];

                if (i < DataManager.Instance.numberSlotSkill)
                {
                    skill.flag = false;
                    skill.bgSlot.sprite = UIMainMenu.Instance.UISelectHero.bgSkillOnOff[0];
                }
            }
            BtnUse.ReturnParent();
            BtnLearn.ReturnParent();
            BtnUpgrade.ReturnParent();
            UIMainMenu.Instance.UISelectHero.IsClickUseSkill = false;
        }
        else
        {
            // In slot-picking mode only the mode and the slot highlights are cleared; the popup
            // stays open and CurrentUI is not popped.
            UIMainMenu.Instance.UISelectHero.IsClickUseSkill = false;
            for (int i = 0; i < UIMainMenu.Instance.UISelectHero.listSlotSkill2.Count; i++)
            {
                var skill = UIMainMenu.Instance.UISelectHero.listSlotSkill2[i];

                if (i < DataManager.Instance.numberSlotSkill)
                {
                    skill.flag = false;
                    skill.bgSlot.sprite = UIMainMenu.Instance.UISelectHero.bgSkillOnOff[0];
                }
            }
        }
    }


    public void SetData(SkillModelData skillModelData, SkillModelData skillModelDataNext, long requireGold, int availableUpgradePiece, int requiredUpgradePiece, bool isHeroLock)
    {
        // The Peek check keeps repeated opens from stacking popUpDetailSkill more than once, so
        // the single Pop in OnHide closes it.
        if (UIMainMenu.Instance.CurrentUI.Peek() != HOME_PANEL_UI.popUpDetailSkill)
        {
            UIMainMenu.Instance.CurrentUI.Push(HOME_PANEL_UI.popUpDetailSkill);
        }
        gameObject.SetActive(true);

        Debug.Log(DataManager.Instance.TutorialChap);
        // canUpgrade starts false and is recomputed by CheckCanUpdate after the fields below are
        // filled.
        canUpgrade = false;
        this.availableUpgradePiece = availableUpgradePiece;
        this.requiredUpgradePiece = requiredUpgradePiece;
        this.requireGold = (int)requireGold;
        ActiveButton(true);
        SkillModelData = skillModelData;
        this.isHeroLock = isHeroLock;
        IconSkill.sprite = AssetBundleController.Instance.LoadFromBundleItem("icons_" + SkillModelData.SkillID.ToString());
        // Current values are cast to int before printing, while next-level values are printed
        // without that cast.
        CurrentLevel.text = Language.GetKey("LEVEL") + ": " + SkillModelData.Level.ToString();

		CurrentDamage.text = ((int)SkillModelData.Damage).ToString() + " (%)";

		CurrentManaCost.text = ((int)SkillModelData.ManaCost).ToString();
		CurrentCoolDown.text = ((int)SkillModelData.Cooldown).ToString() + " (s)";

        NextLevel.text = Language.GetKey("LEVEL") + ": " + (SkillModelData.Level + 1).ToString();
		NextDamage.text = skillModelDataNext.Damage.ToString() + "(%)";

        NextManaCost.text = skillModelDataNext.ManaCost.ToString();
        NextCoolDown.text = skillModelDataNext.Cooldown.ToString() + " (s)";
        NameSkill.text = Language.GetKey(SkillModelData.SkillName);
        Description.text = Language.GetKey(SkillModelData.Description);
        // A negative cost leaves the gold icon and text as they were. Only costs above 1000 go
        // through ConvertMoney.FormatMoney, so 1000 itself prints as 1000.
        if (requireGold >= 0)
        {
            IconGold.sprite = UIMainMenu.Instance.iconGold;
			GoldUpgrade.text = string.Format("{0}", requireGold > 1000 ? ConvertMoney.FormatMoney (requireGold) : requireGold.ToString());
        }

        NumberItemSkill.text = string.Format("{0}/{1}", availableUpgradePiece, requiredUpgradePiece);
        // Fill is the piece ratio; for example, 3 of 10 pieces gives 0.3.
        ProgressBarItemSkill.fillAmount = (float)availableUpgradePiece / (float)requiredUpgradePiece;


        CheckCanUpdate();

            // These lines run after ActiveButton(true), so the upgrade and use buttons end up
            // visible only when isHeroLock is true.
            BtnUpgrade.gameObject.SetActive(isHeroLock);
            BtnUse.gameObject.SetActive(isHeroLock);
        if (DataManager.Instance.TutorialChap == 18)
        {
            UIMainMenu.Instance.uiTutorial.OnShowTutorial();
        }
        
    }

    public void CheckCanUpdate()
    {
        // With enough pieces and enough gold, the button gets bgButton[1], is enabled and
        // canUpgrade becomes true.
        if (availableUpgradePiece >= requiredUpgradePiece &&
            DataManager.Instance.PlayerData.Gold.@get() >= requireGold)
        {
            BtnUpgrade.GetComponent<Image>().sprite = UIMainMenu.Instance.UISelectHero.bgButton[1];
            canUpgrade = true;
            BtnUpgrade.OnEnableButton();
            return;
        }
        
        
        // Otherwise the button gets the "off" sprite and is disabled, but canUpgrade follows the
        // piece count alone. So with 5 of 5 pieces and too little gold, canUpgrade is true while
        // the button shows as disabled.
        if (availableUpgradePiece >= requiredUpgradePiece)
        {
            canUpgrade = true;
        }
        else
        {
            canUpgrade = false;
        }
        
        BtnUpgrade.GetComponent<Image>().sprite = UIMainMenu.Instance.UISelectHero.bgButton[0];
        BtnUpgrade.OnDisableButton();
    }

    public void SetDataSkillLock(SkillModelData skillOld, SkillModelData skill, int allowUnlock, bool isHeroLock)
    {
        if (UIMainMenu.Instance.CurrentUI.Peek() != HOME_PANEL_UI.popUpDetailSkill)
        {
            UIMainMenu.Instance.CurrentUI.Push(HOME_PANEL_UI.popUpDetailSkill);
        }
        gameObject.SetActive(true);
        ActiveButton(false);
        // The icon, name, description and SkillModelData come from skillOld, while the level and
        // stats shown come from skill; LearnSkill later sends skillOld.
        SkillModelData = skillOld;
        this.isHeroLock = isHeroLock;

        IconSkill.sprite = AssetBundleController.Instance.LoadFromBundleItem("icons_" + skillOld.SkillID.ToString());
        NameSkill.text = Language.GetKey(skillOld.SkillName);
        Description.text = Language.GetKey(skillOld.Description);

        CurrentLevel.text = Language.GetKey("LEVEL") + ": " + skill.Level.ToString();

		CurrentDamage.text = ((int)skill.Damage).ToString();

		CurrentManaCost.text = ((int)skill.ManaCost).ToString();
		CurrentCoolDown.text = ((int)skill.Cooldown).ToString();
        // An allowUnlock of 1 marks the learn requirement as met: "1/1" in white, the "on" sprite,
        // a fixed outline colour and an enabled button. Any other value shows "0/1" in red with a
        // gray outline and disables the button. The outline is read from the button's first child.
        if (allowUnlock == 1)
        {
            NumberBookUnlock.text = "1/1";
            BtnLearn.GetComponent<Image>().sprite = UIMainMenu.Instance.UISelectHero.bgButton[1];
            NumberBookUnlock.color = Color.white;
            BtnLearn.transform.GetChild(0).GetComponent<Outline>().effectColor = new Color(26f / 255f, 120f / 255f, 176f / 255f, 1f);
            BtnLearn.OnEnableButton();
        }
        else
        {
            NumberBookUnlock.text = "0/1";
            BtnLearn.GetComponent<Image>().sprite = UIMainMenu.Instance.UISelectHero.bgButton[0];
            NumberBookUnlock.color = new Color(1, 0, 0);
            BtnLearn.transform.GetChild(0).GetComponent<Outline>().effectColor = Color.gray;
            BtnLearn.OnDisableButton();
        }


            // Learn is visible only when isHeroLock is true, and Use is always hidden for a locked
            // skill.
            BtnLearn.gameObject.SetActive(isHeroLock);
            BtnUse.gameObject.SetActive(false);
        // Tutorial chapter 17 advances to its learn-skill step.
        if (DataManager.Instance.TutorialChap == 17)
        {
            UIMainMenu.Instance.uiTutorial.ShowTutorialOnLearnSkill2();
        }
    }
}
