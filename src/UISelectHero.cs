/*
 * Runs the hero screen. Each time it is enabled it rebuilds the hero button list, sorted unlocked
 * heroes first and locked heroes after, selects the hero in use and shows that hero on the
 * attribute tab. SetHeroUnlockDetail (owned hero) and SetDataHeroLock (locked hero) fill the same
 * labels, stars, spine animation, skill options and the two rows of skill slots, but only the
 * first shows the upgrade and promote buttons. Those buttons, and the use button, check level,
 * gold, runestones and soul stones locally, then either open a yes/no popup or send a request
 * through RequestData. Other code calls the public Update/Reset methods to refresh single parts
 * afterwards. The hero last passed to SetHeroUnlockDetail is stored and read by CheckBtnPromote,
 * CheckBtnUpgrade and RecheckGold, so it must have run before them.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;
using UnityEngine.Events;

public class UISelectHero : UIControler
{
	[Header ("Hero")]
	public Text HeroName;
	public Text HeroLevel;
	public Text HeroPercent;
	public Image HeroPercentFill;
	/// <summary>
	/// Attribute labels written by SetAttributeHero, or by SetAttributeHeroDiffrence when comparing
	/// two parameter sets; HeroPower is set separately from the model's power.
	/// </summary>
	public Text HeroDamage, HeroDef, HeroDefRegen, HeroMana, HeroManaRegen, HeroHP, HeroAgi, HeroCrit, HeroPower;
	/// <summary>
	/// Star images: only the first levelPromote of them are shown, and all share one sprite from
	/// ListStarSprire picked by promote level.
	/// </summary>
	public Image[] ListStar;
	public Sprite[] ListStarSprire;
	public Text LevelRequire, LevelCurrentRuneStone, LevelRequireRuneStone, LevelRequireGoldUpgrade, LevelRequireGoldPromote, TextSoulStone, LevelPromote;
	public Image SoulStonePromote, ProgressBarPromote;
	/// <summary>
	/// Indexed by the integer value of HERO_TYPE, so its order must follow the enum.
	/// </summary>
	public Sprite[] SoulStoneSprite;
	[Header("Hero Sprite")]
	public SkeletonGraphic HeroAnim;
	public Text RustoneCollected;
	public Text RustoneNeedUpdate;
	public UIButton btnUpGradeHero;
	public UIButton btnPromoteHero;
	private List<HERO_TYPE> typeLock = new List<HERO_TYPE>();
	public GameObject EffectUpgradeHero;
	/// <summary>
	/// Button components of every instantiated row, unlocked heroes first then locked ones; rebuilt
	/// by InitHero and cleared in OnDisable.
	/// </summary>
	public List<BtnSelectHero> listHero;
	public GameObject ParentListHero;
	public GameObject PrefabUiHero;
	public Text lbUpgrade;
	public GameObject ButtonUse;

	public Sprite[] ClassHeroes;
	public Image ClassheroIcon;
	public Text ClassheroLabel;

	/// <summary>
	/// Skill option rows filled by index from the hero's sorted skill list; any rows beyond that
	/// list's length are only reset.
	/// </summary>
	public List<SkillOption> listSkill;
	/// <summary>
	/// listSlotSkill and listSlotSkill2 are two rows of slot widgets kept in step: every slot
	/// change here is written to both rows.
	/// </summary>
	public List<SkillSlot> listSlotSkill;
	public List<SkillSlot> listSlotSkill2;
	/// <summary>
	/// Index 0 is the normal skill background, index 1 the highlighted one.
	/// </summary>
	public Sprite[] bgSkillOnOff;
	public ShowInforSkill PanelSkillDetail;
	public Image SoulStoneLevel, ProcessSSlevel;
	public Sprite[] SoulStoneLevelOnOff;
	public Sprite[] ProcessSSlevelOnOff;

	public UIButton TabAttribute;
	public UIButton TabSkill;
	public UIButton btnUseHero;
	public Transform PanelAttribute;
	public Transform PanelSkill;
	/// <summary>
	/// Index 1 is the active tab look, index 0 the inactive one.
	/// </summary>
	public Sprite[] TabButtonOnOff;
	/// <summary>
	/// Index 1 is used when the requirements for the action are met, index 0 when they are not.
	/// </summary>
	public Sprite[] bgButton;

	/// <summary>
	/// Index of the highlighted skill option; InitHero sets int.MaxValue so that no option counts
	/// as selected.
	/// </summary>
	public int CurrentSelectIndexSkill;
	public UIEquipItemSlot uiEquipItemSlot;
	public UpdatePromoteDetail UpdatePromoteDetail;

	/// <summary>
	/// Integer copies of the gold costs, cached by SetHeroUnlockDetail so RecheckGold can recolor
	/// the gold labels when only the player's gold changes.
	/// </summary>
	int igoldRequiredUpgrade;
	int igoldRequiredPromote;
	public bool IsClickUseSkill;
	/// <summary>
	/// Owned hero last shown; SetDataHeroLock leaves it unchanged, so it keeps pointing at the
	/// previous owned hero while a locked hero is displayed.
	/// </summary>
	HeroUsingModel hero;
	public void Awake ()
	{
		// Tags this panel for the UIControler base so the main menu can identify it.
		type = HOME_PANEL_UI.hero;
	}

	public void OnEnable ()
	{
		// OnDisable destroys every row, so the list has to be rebuilt each time the panel is
		// opened.
		InitHero ();

		// Hides the first-recharge effect while the screen is open; OnDisable asks the main menu
		// to check it again.
		UIMainMenu.Instance.EffectFirstRecharge.SetActive (false);
	}

	public void OnDisable ()
	{
		typeLock.Clear ();
		listHero.Clear ();
		// Destroy only takes effect at the end of the frame; listHero was cleared above so no
		// stale rows stay referenced.
		foreach (Transform item in ParentListHero.transform) {
			Destroy (item.gameObject);
		}

		UIMainMenu.Instance.CheckButtonFirstRecharge ();
	}

	public override void Start ()
	{
		base.Start ();

		// Button callbacks are wired once here, while the rows and details are rebuilt on every
		// enable.
		btnUpGradeHero.SetUpEvent (UpgradeHero);
		btnPromoteHero.SetUpEvent (PromoteHero);
		TabAttribute.SetUpEvent (OpenTabAttribute);
		TabSkill.SetUpEvent (OpentabSkill);
		btnUseHero.SetUpEvent (UseHeroOnclick);
	}

	public void InitHero ()
	{
		CurrentSelectIndexSkill = int.MaxValue;
		// The screen always opens on the hero currently in use.
		DataManager.Instance.HeroSelected = DataManager.Instance.HeroUsed;
		listHero = new List<BtnSelectHero> ();
		// Unlocked rows are created before locked rows, which sets their order under
		// ParentListHero.
		InstantiateListHero ();
		InstantiateListHeroLocked ();
		DataManager.Instance.HeroSelected.ResetHeroParametter ();
		SetHeroUnlockDetail (DataManager.Instance.HeroSelected);
		OpenTabAttribute ();
	}

	public override void OnHide ()
	{
		// Resets the in-use hero's parameters before the base class hides the panel.
		DataManager.Instance.HeroUsed.ResetHeroParametter ();
		base.OnHide ();
	}

	public void ShowSkillInfoByClickInSlotSkill (string SkillID)
	{
		// Switches to the skill tab first so the info panel opens on a visible tab; IDs are
		// compared as strings.
		OpentabSkill ();
		for (int i = 0; i < listSkill.Count; i++) {
			if (listSkill [i].SkillModel.SkillID.ToString () == SkillID) {
				listSkill [i].ShowPanelInfo ();
			}
		}
	}

	/// <summary>
	/// Clears every slot in both rows with the hero name and level, then writes each skill into the
	/// slots whose slot number equals the skill's Slot. A skill whose Slot matches no widget is not
	/// shown, and a slot with no matching skill stays reset.
	/// </summary>
	public void SetupSlotSkill (List<SkillModelData> listSkill, string hero, int level)
	{
		for (int i = 0; i < listSlotSkill.Count; i++) {
			listSlotSkill [i].ResetSlotSkill (hero, level);
		}
		for (int i = 0; i < listSkill.Count; i++) {
			for (int j = 0; j < listSlotSkill.Count; j++) {
				if (listSkill [i].Slot == listSlotSkill [j].slot) {
					listSlotSkill [j].SetData (listSkill [i].SkillID.ToString (), listSkill [i].Level);
				}
			}
		}

		for (int i = 0; i < listSlotSkill2.Count; i++) {
			listSlotSkill2 [i].ResetSlotSkill (hero, level);
		}
		for (int i = 0; i < listSkill.Count; i++) {
			for (int j = 0; j < listSlotSkill2.Count; j++) {
				if (listSkill [i].Slot == listSlotSkill2 [j].slot) {
					listSlotSkill2 [j].SetData (listSkill [i].SkillID.ToString (), listSkill [i].Level);
				}
			}
		}
	}

	public void UpdateListSkillInfo (string OldSkillID, string NewSkillID)
	{
		// Any slot that already shows NewSkillID is cleared, so the skill does not appear in two
		// slots at once.
		for (int i = 0; i < listSlotSkill.Count; i++) {
			if (NewSkillID == listSlotSkill [i].SkillID) {
				listSlotSkill [i].ResetSlotSkill ();
			}
		}
		for (int i = 0; i < listSlotSkill2.Count; i++) {
			if (NewSkillID == listSlotSkill2 [i].SkillID) {
				listSlotSkill2 [i].ResetSlotSkill ();
			}
		}

		// Moves the "in use" tag on the option rows from the old skill to the new one.
		for (int i = 0; i < listSkill.Count; i++) {
			if (listSkill [i].SkillModel.SkillID.ToString () == OldSkillID) {
				listSkill [i].SetUseTag (false);
			}
			if (listSkill [i].SkillModel.SkillID.ToString () == NewSkillID) {
				listSkill [i].SetUseTag (true);
			}
		}
	}

	public void UpdateSlotSkill (int slot, string SkillID, int level)
	{
		// Every widget in either row whose slot number matches gets the data, not just the first
		// one.
		for (int i = 0; i < listSlotSkill.Count; i++) {
			if (slot == listSlotSkill [i].slot) {
				listSlotSkill [i].SetData (SkillID, level);
			}
		}
		for (int i = 0; i < listSlotSkill2.Count; i++) {
			if (slot == listSlotSkill2 [i].slot) {
				listSlotSkill2 [i].SetData (SkillID, level);
			}
		}
	}

	public void UpdatePickSlotSkill (HeroModelData heroModel)
	{
	}

	public void CheckButtonUse (int equiped)
	{
		// equiped 1 marks the hero in use, so the Use button is hidden; any other value shows it.
		if (equiped == 1) {
			ButtonUse.SetActive (false);
		} else
			ButtonUse.SetActive (true);
	}

	public void GetUiHero (HERO_TYPE type, bool isUnlock, int levelPromote = 1)
	{

		// Every resource entry whose type matches is applied; if none matches, the animation stays
		// as it was but the tint below is still set.
		foreach (var item in DataManager.Instance.uiResource.ListUiHeroResources) {
			if (item.type == type) {
				HeroAnim.skeletonDataAsset = item.UiHeroMainSkAnimation;
				Debug.Log (type.ToString ().ToLower ());
				// The skin name is "skin" plus the promote level, e.g. promote 3 gives "skin3".
				// Locked heroes use the default 1. It is set as the initial skin before
				// Initialize(true) rebuilds the skeleton, then applied again on the rebuilt
				// skeleton before the looping idle animation starts.
				HeroAnim.initialSkinName = "skin" + levelPromote;
				HeroAnim.Initialize (true);
				HeroAnim.Skeleton.SetSkin ("skin" + levelPromote);
				HeroAnim.AnimationState.SetAnimation (0, "idle", true);
			}
		}

		// Unlocked heroes are drawn in full color; locked ones are tinted almost black (0.1 grey).
		if (isUnlock)
			HeroAnim.color = new Color (1, 1, 1);
		else
			HeroAnim.color = new Color (0.1f, 0.1f, 0.1f);
	}

	public void ResetUiAfterProtmoteHero (HeroUsingModel hero)
	{
		// Copies the promoted hero into a fresh HeroUnlockModel so the row can be redrawn through
		// the same SetUpDataHero(true, ...) path used when the list is built; fields not copied
		// keep their defaults.
		HeroUnlockModel heroUnlockModel = new HeroUnlockModel ();
		heroUnlockModel.type = hero.type;
		heroUnlockModel.levelUpgrade = hero.levelUpgrade;
		heroUnlockModel.levelPromote = hero.levelPromote;
		heroUnlockModel.equiped = hero.equiped;
		heroUnlockModel.level = hero.level;
		heroUnlockModel.power = hero.power;
		heroUnlockModel.numberSlotSkill = hero.numberSlotSkill;
		heroUnlockModel.color = hero.color;
		heroUnlockModel.levelColor = hero.levelColor;
		foreach (var item in listHero) {
			if (item.type == hero.type) {
				item.SetUpDataHero (true, heroUnlockModel);
			}
		}
	}

	public void InstantiateListHero ()
	{
		// Sorts the shared list in DataManager in place, so its new order is also what any other
		// reader of that list sees.
		DataManager.Instance.ListHeroUnlockModel.Sort ();
		foreach (HeroUnlockModel heroUnlock in DataManager.Instance.ListHeroUnlockModel) {
			GameObject go = (GameObject)Instantiate (PrefabUiHero);
			go.transform.SetParent (ParentListHero.gameObject.transform);
			// SetParent keeps the world transform by default, so scale and local position are
			// reset afterwards to fit the row into the layout.
			go.transform.localScale = new Vector3 (1, 1, 1);
			go.transform.localPosition = Vector3.zero;
			go.GetComponent<BtnSelectHero> ().SetUpDataHero (true, heroUnlock);

			listHero.Add (go.GetComponent<BtnSelectHero> ());
			// The equipped hero's row shows the selected background and its button is disabled;
			// every other unlocked row stays clickable.
			if (heroUnlock.equiped == 1) {
				go.GetComponent<BtnSelectHero> ().bgSelected.gameObject.SetActive (true);
				go.GetComponent<UIButton> ().enabled = false;
			} else {
				go.GetComponent<UIButton> ().enabled = true;
				go.GetComponent<BtnSelectHero> ().bgSelected.gameObject.SetActive (false);
			}
		}
	}

	public void InstantiateListHeroLocked ()
	{
		foreach (HeroModelData hMData in DataManager.Instance.ListHeroLockModel) {
			GameObject go = (GameObject)Instantiate (PrefabUiHero);
			go.transform.SetParent (ParentListHero.gameObject.transform);
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = new Vector3 (1, 1, 1);
			// Locked rows are drawn with the unlocked flag false, and their UIButton state is not
			// touched here.
			go.GetComponent<BtnSelectHero> ().SetUpDataHero (false, hMData);

			listHero.Add (go.GetComponent<BtnSelectHero> ());
		}
	}

	public void SetHeroUnlockDetail (HeroUsingModel hero)
	{
		this.hero = hero;
		SetClassHero (hero.heroParameter.HeroClass);
		// Publishes the hero's number of skill slots through DataManager.
		DataManager.Instance.numberSlotSkill = hero.numberSlotSkill;
		// A levelColor above 0 adds a suffix, e.g. levelColor 2 gives "Name +2".
		HeroName.text = hero.Name + (hero.levelColor > 0 ? " +" + hero.levelColor : string.Empty);
		HeroLevel.text = hero.level.ToString ();
		SetAttributeHero (hero.heroParameter);

		HeroPower.text = hero.power.ToString ();
		// Colors 0 to 5 map to white, green, blue, magenta, orange and red; any other value keeps
		// the name's previous color.
		switch (hero.color) {
		case 0:
			HeroName.color = new Color (1, 1, 1, 1);
			break;
		case 1:
			HeroName.color = new Color (0, 1, 0, 1);
			break;
		case 2:
			HeroName.color = new Color (0, 0.5f, 1, 1);
			break;
		case 3:
			HeroName.color = new Color (1, 0, 1, 1);
			break;
		case 4:
			HeroName.color = new Color (1, 0.5f, 0, 1);
			break;
		case 5:
			HeroName.color = new Color (1, 0, 0, 1);
			break;
		default:
			break;
		}
		// Experience is shown as current/required and as a fill ratio, e.g. 30 of 120 gives
		// "30/120" and a fill of 0.25.
		float percent = (float)hero.currentExp / (float)hero.requiredExp;
		HeroPercent.text = string.Format ("{0}/{1}", hero.currentExp, hero.requiredExp);
		HeroPercentFill.fillAmount = percent;
		int starSprite = 0;
		// Promote 1 to 3 use star sprite 0, and 4, 5 and 6 use sprites 1, 2 and 3. Any other value
		// keeps 0. For example, promote 5 shows five stars, all with sprite 2.
		switch (hero.levelPromote) {
		case 1:
		case 2:
		case 3:
			starSprite = 0;
			break;
		case 4:
			starSprite = 1;
			break;
		case 5:
			starSprite = 2;
			break;
		case 6:
			starSprite = 3;
			break;
		}
		for (int i = 0; i < ListStar.Length; i++) {
			ListStar [i].sprite = ListStarSprire [starSprite];
			if (i < hero.levelPromote)
				ListStar [i].gameObject.SetActive (true);
			else
				ListStar [i].gameObject.SetActive (false);

		}

		LevelRequire.text = hero.levelHeroRequiredUpgrade.ToString ();
		LevelCurrentRuneStone.text = hero.availableRunestone.ToString ();
		LevelRequireRuneStone.text = "/" + hero.runstoneRequiredUpgrade.ToString ();
		igoldRequiredUpgrade = (int)hero.goldRequiredUpgrade;
		igoldRequiredPromote = (int)hero.goldRequiredPromote;
		// Costs below 10000 are shown as plain numbers; larger ones go through
		// ConvertMoney.FormatMoney.
		LevelRequireGoldUpgrade.text = hero.goldRequiredUpgrade < 10000 ? hero.goldRequiredUpgrade.ToString () : ConvertMoney.FormatMoney (hero.goldRequiredUpgrade);
		// A promote gold cost of 0 is shown as "Max"; PromoteHero also ignores clicks in that
		// case.
		if (hero.goldRequiredPromote != 0)
			LevelRequireGoldPromote.text = hero.goldRequiredPromote < 10000 ? hero.goldRequiredPromote.ToString () : ConvertMoney.FormatMoney (hero.goldRequiredPromote);
		else
			LevelRequireGoldPromote.text = "Max";

		TextSoulStone.text = hero.availableSoulStone.ToString () + "/" + hero.soulStoneRequiredPromote.ToString ();
		ProgressBarPromote.fillAmount = (float)hero.availableSoulStone / hero.soulStoneRequiredPromote;
		LevelPromote.text = hero.levelPromote.ToString ();
		CheckBtnUpgrade ();
		CheckBtnPromote ();
		// Each requirement label turns white when the available amount reaches the requirement and
		// red otherwise; both runestone labels follow the same comparison.
		CheckColorText (hero.level, (int)hero.levelHeroRequiredUpgrade, LevelRequire);
		CheckColorText ((int)DataManager.Instance.PlayerData.Gold.get (), (int)hero.goldRequiredUpgrade, LevelRequireGoldUpgrade);
		CheckColorText ((int)hero.availableRunestone, (int)hero.runstoneRequiredUpgrade, LevelCurrentRuneStone);
		CheckColorText ((int)hero.availableRunestone, (int)hero.runstoneRequiredUpgrade, LevelRequireRuneStone);
		CheckColorText ((int)hero.availableSoulStone, (int)hero.soulStoneRequiredPromote, TextSoulStone);
		CheckColorText ((int)DataManager.Instance.PlayerData.Gold.get (), (int)hero.goldRequiredPromote, LevelRequireGoldPromote);

		// The soul stone icon and bar switch to their "ready" sprites once enough stones are held
		// for promotion.
		if (hero.availableSoulStone >= hero.soulStoneRequiredPromote) {
			SoulStoneLevel.sprite = SoulStoneLevelOnOff [1];
			ProcessSSlevel.sprite = ProcessSSlevelOnOff [1];
		} else {
			SoulStoneLevel.sprite = SoulStoneLevelOnOff [0];
			ProcessSSlevel.sprite = ProcessSSlevelOnOff [0];
		}
		SoulStonePromote.sprite = SoulStoneSprite [(int)hero.type];
		CheckSlotSkillActive (hero.numberSlotSkill);
		// The skill list is sorted before being copied into the option rows by index, so the rows
		// follow that sort order.
		hero.listSkill.Sort ();
		for (int i = 0; i < listSkill.Count; i++) {
			listSkill [i].ResetSkill ();
		}
		for (int i = 0; i < hero.listSkill.Count; i++) {
			listSkill [i].SetData (hero.listSkill [i], i, true);
		}
		CheckButtonUse (hero.equiped);
		// Owned heroes get the full-color animation with the skin of their current promote level.
		GetUiHero (hero.type, true, hero.levelPromote);
		SetupSlotSkill (hero.listSkill, hero.type.ToString (), hero.heroParameter.levelHero);
		// Shown again here because SetDataHeroLock hides both buttons for locked heroes.
		btnPromoteHero.gameObject.SetActive (true);
		btnUpGradeHero.gameObject.SetActive (true);
	}

	/// <summary>
	/// Refreshes only the gold-related parts after the player's gold changes, using the cached
	/// costs and the stored hero for the button looks.
	/// </summary>
	public void RecheckGold ()
	{
		CheckColorText ((int)DataManager.Instance.PlayerData.Gold.get (), igoldRequiredUpgrade, LevelRequireGoldUpgrade);
		CheckColorText ((int)DataManager.Instance.PlayerData.Gold.get (), igoldRequiredPromote, LevelRequireGoldPromote);
		CheckBtnPromote ();
		CheckBtnUpgrade ();
	}

	/// <summary>
	/// Changes only the look of the button: the active sprite, white text and a blue outline
	/// (26,120,176) when gold and soul stones suffice, grey otherwise. PromoteHero does its own
	/// checks on click.
	/// </summary>
	public void CheckBtnPromote ()
	{
		if (DataManager.Instance.PlayerData.Gold.get () >= hero.goldRequiredPromote && hero.availableSoulStone >= hero.soulStoneRequiredPromote) {
			btnPromoteHero.GetComponent<Image> ().sprite = bgButton [1];
			btnPromoteHero.transform.GetChild (0).GetComponent<Text> ().color = Color.white;
			btnPromoteHero.transform.GetChild (0).GetComponent<Outline> ().effectColor = new Color (26f / 255f, 120f / 255f, 176f / 255f, 1f);
		} else {
			btnPromoteHero.GetComponent<Image> ().sprite = bgButton [0];
			btnPromoteHero.transform.GetChild (0).GetComponent<Text> ().color = new Color (0.64f, 0.64f, 0.64f, 1f);
			btnPromoteHero.transform.GetChild (0).GetComponent<Outline> ().effectColor = new Color (0.23f, 0.23f, 0.23f, 1f);
		}
	}

	public void CheckBtnUpgrade ()
	{
		// All three requirements must be met for the active look: hero level, player gold and
		// runestones.
		if (hero.level >= hero.levelHeroRequiredUpgrade && DataManager.Instance.PlayerData.Gold.get () >= hero.goldRequiredUpgrade
		    && hero.availableRunestone >= hero.runstoneRequiredUpgrade) {
			btnUpGradeHero.GetComponent<Image> ().sprite = bgButton [1];
			btnUpGradeHero.transform.GetChild (0).GetComponent<Text> ().color = Color.white;
			btnUpGradeHero.transform.GetChild (0).GetComponent<Outline> ().effectColor = new Color (26f / 255f, 120f / 255f, 176f / 255f, 1f);
		} else {
			btnUpGradeHero.GetComponent<Image> ().sprite = bgButton [0];
			btnUpGradeHero.transform.GetChild (0).GetComponent<Text> ().color = new Color (0.64f, 0.64f, 0.64f, 1f);
			btnUpGradeHero.transform.GetChild (0).GetComponent<Outline> ().effectColor = new Color (0.23f, 0.23f, 0.23f, 1f);
		}
	}

	public void ResetUIAfterUpgradeSkill (string skillID, int Level)
	{
		// Updates the option row and every slot in both rows that currently shows this skill to
		// the new level.
		for (int i = 0; i < listSkill.Count; i++) {
			if (listSkill [i].SkillModel.SkillID.ToString () == skillID) {
				listSkill [i].ResetUIAfterUpgradeSkill (Level);
			}
		}
		for (int i = 0; i < listSlotSkill.Count; i++) {
			if (skillID == listSlotSkill [i].SkillID) {
				listSlotSkill [i].SetData (skillID, Level);
			}
		}
		for (int i = 0; i < listSlotSkill2.Count; i++) {
			if (skillID == listSlotSkill2 [i].SkillID) {
				listSlotSkill2 [i].SetData (skillID, Level);
			}
		}
	}

	public void ResetUIAfterUnlockSkill (string skillID)
	{
		for (int i = 0; i < listSkill.Count; i++) {
			if (listSkill [i].SkillModel.SkillID.ToString () == skillID) {
				listSkill [i].ResetUIAfterUnlockSkill ();
			}
		}
	}

	/// <summary>
	/// Searches the locked list for the type and fills the screen from its base values. The promote
	/// level is shown as 1, with one star using sprite 0, only one open skill slot, a darkened
	/// animation, and skill rows flagged as not owned. It does not change the stored hero or the
	/// cached gold costs.
	/// </summary>
	public void SetDataHeroLock (HERO_TYPE type)
	{
		for (int i = 0; i < DataManager.Instance.ListHeroLockModel.Count; i++) {
			HeroModelData hMD = DataManager.Instance.ListHeroLockModel [i];
			if (hMD.type == type) {
				SetClassHero (hMD.heroParameter.HeroClass);
				HeroName.text = hMD.heroParameter.Name.ToString ();
				HeroName.color = new Color (1, 1, 1, 1);
				HeroLevel.text = hMD.heroParameter.levelHero.ToString ();
				SetAttributeHero (hMD.heroParameter);
				HeroPower.text = hMD.heroParameter.power.ToString ();
				float percent = 0 / hMD.requiredExp;
				// Unlike owned heroes, experience is shown as a percentage here.
				HeroPercent.text = (int)(percent * 100) + "%";
				HeroPercentFill.fillAmount = percent;
				LevelRequire.text = hMD.levelHeroRequiredUpgrade.ToString ();
				LevelCurrentRuneStone.text = hMD.availableRunestone.ToString ();
				LevelRequireRuneStone.text = "/" + hMD.runstoneRequiredUpgrade.ToString ();
				LevelRequireGoldUpgrade.text = hMD.goldRequiredUpgrade < 10000 ? hMD.goldRequiredUpgrade.ToString () : ConvertMoney.FormatMoney (hMD.goldRequiredUpgrade);
				LevelRequireGoldPromote.text = hMD.goldRequiredPromote < 10000 ? hMD.goldRequiredPromote.ToString () : ConvertMoney.FormatMoney (hMD.goldRequiredPromote);
				TextSoulStone.text = hMD.availableSoulStone.ToString () + "/" + hMD.soulStoneRequiredPromote.ToString ();
				ProgressBarPromote.fillAmount = (float)hMD.availableSoulStone / hMD.soulStoneRequiredPromote;
				LevelPromote.text = "1";

				CheckColorText (hMD.heroParameter.levelHero, (int)hMD.levelHeroRequiredUpgrade, LevelRequire);
				CheckColorText ((int)hMD.availableRunestone, (int)hMD.runstoneRequiredUpgrade, LevelCurrentRuneStone);
				CheckColorText ((int)hMD.availableRunestone, (int)hMD.runstoneRequiredUpgrade, LevelRequireRuneStone);
				CheckColorText ((int)hMD.availableSoulStone, (int)hMD.soulStoneRequiredPromote, TextSoulStone);
				SoulStonePromote.sprite = SoulStoneSprite [(int)hMD.type];
				SoulStoneLevel.sprite = SoulStoneLevelOnOff [0];
				ProcessSSlevel.sprite = ProcessSSlevelOnOff [0];

				GetUiHero (hMD.type, false);
				for (int j = 0; j < ListStar.Length; j++) {
					if (j == 0) {
						ListStar [j].gameObject.SetActive (true);
						ListStar [j].sprite = ListStarSprire [0];
					} else {
						ListStar [j].gameObject.SetActive (false);
					}
				}

				// SetupSlotSkill matches by slot number, so it does not depend on the sort below;
				// the option rows filled by index do.
				SetupSlotSkill (hMD.ListSkills, hMD.type.ToString (), hMD.heroParameter.levelHero);

				// Locked heroes show only the first slot of each row as open.
				CheckSlotSkillActive (1);

				hMD.ListSkills.Sort ();
				for (int j = 0; j < listSkill.Count; j++) {
					listSkill [j].ResetSkill ();
				}
				for (int j = 0; j < hMD.ListSkills.Count; j++) {
					listSkill [j].SetData (hMD.ListSkills [j], j, false);
				}
			}
		}

		// Hidden after the loop, so the Use, promote and upgrade buttons are hidden even when no
		// locked entry matched the type.
		ButtonUse.SetActive (false);
		btnPromoteHero.gameObject.SetActive (false);
		btnUpGradeHero.gameObject.SetActive (false);
	}

	public void UnlockSkill (string skillID)
	{
		// Hides the lock icon and cover on the matching option row.
		for (int i = 0; i < listSkill.Count; i++) {
			if (listSkill [i].SkillModel.SkillID.ToString () == skillID) {
				listSkill [i].imgLock.gameObject.SetActive (false);
				listSkill [i].imgHide.SetActive (false);
			}
		}

		// In tutorial chapter 7 the unlock moves the tutorial on to its next step.
		if (DataManager.Instance.TutorialChap == 7) {
			UIMainMenu.Instance.uiTutorial.HideBtnUpgradeSkillHeroYes ();
			UIMainMenu.Instance.uiTutorial.ShowTutorialOnUnockSkill2 ();
		}
	}

	public void UpgradeHero ()
	{
		// Clicks are ignored while a server request is in progress. Checks run in this order:
		// level, runestones, gold. The first one that fails opens a popup: missing gold offers
		// AddGold, the other two offer ShowCampaign. The gold check reads
		// GameManager.Instance.gold, while the label colors use PlayerData.Gold.
		if (!DataManager.Instance.isConnectingServer) {
			if (DataManager.Instance.HeroSelected.level >= DataManager.Instance.HeroSelected.levelHeroRequiredUpgrade) {
				if (DataManager.Instance.HeroSelected.availableRunestone >= DataManager.Instance.HeroSelected.runstoneRequiredUpgrade) {
					if (GameManager.Instance.gold < DataManager.Instance.HeroSelected.goldRequiredUpgrade) {
						UIMainMenu.Instance.ShowPopupYesNo (Language.GetKey ("NOT_ENOUGH_GOLD"), UIMainMenu.Instance.AddGold);
					} else {
						RequestData.Instance.UpgradeHero (DataManager.Instance.HeroSelected.type);
					}
				} else {
					UIMainMenu.Instance.ShowPopupYesNo (Language.GetKey ("NOT_ENOUGH_RUNESTONE"), UIMainMenu.Instance.ShowCampaign);
				}
			} else {
				UIMainMenu.Instance.ShowPopupYesNo (Language.GetKey ("NOT_ENOUGH_LEVEL"), UIMainMenu.Instance.ShowCampaign);
			}
		}
	}

	private void PromoteHero ()
	{
		// A promote gold cost of 0 marks the maximum promote level, so the click does nothing.
		// Otherwise soul stones are checked before gold, and each failure opens its own popup.
		if (!DataManager.Instance.isConnectingServer && DataManager.Instance.HeroSelected.goldRequiredPromote != 0) {
			if (DataManager.Instance.HeroSelected.availableSoulStone >= DataManager.Instance.HeroSelected.soulStoneRequiredPromote) {
				if (GameManager.Instance.gold < DataManager.Instance.HeroSelected.goldRequiredPromote) {
					UIMainMenu.Instance.ShowPopupYesNo (Language.GetKey ("NOT_ENOUGH_GOLD"), UIMainMenu.Instance.AddGold);
				} else {
					RequestData.Instance.PromoteHero (DataManager.Instance.HeroSelected.type);
				}
			} else {
				UIMainMenu.Instance.ShowPopupYesNo (Language.GetKey ("NOT_ENOUGH_SOULSTONE"), UIMainMenu.Instance.ShowCampaign);
			}
		}
	}

	/// <summary>
	/// Stores the index and highlights only that option; every other option gets the normal
	/// background.
	/// </summary>
	public void SeletSkillEff (int index)
	{
		CurrentSelectIndexSkill = index;
		for (int i = 0; i < listSkill.Count; i++) {
			if (i == index) {
				listSkill [i].bgSkill.sprite = bgSkillOnOff [1];
			} else {
				listSkill [i].bgSkill.sprite = bgSkillOnOff [0];
			}

		}
	}

	public void OpentabSkill ()
	{
		// Ignored while the equip item slot panel is open. The panels are switched by scale rather
		// than deactivation, so both stay active.
		if (!uiEquipItemSlot.gameObject.activeSelf) {
			PanelAttribute.localScale = Vector3.zero;
			PanelSkill.localScale = Vector3.one;
			TabAttribute.GetComponent<Image> ().sprite = TabButtonOnOff [0];
			TabSkill.GetComponent<Image> ().sprite = TabButtonOnOff [1];
			TabSkill.ReturnParent ();
			TabAttribute.OnDisableButton ();
			TabSkill.OnEnableButton ();
			// Tutorial chapter 17 continues its skill-unlock step when this tab opens.
			if (DataManager.Instance.TutorialChap == 17) {
				UIMainMenu.Instance.uiTutorial.ShowTutorialOnUnockSkill2 ();
			}
		}
	}

	void UseHeroOnclick ()
	{
		// Asks the server to use the selected hero, passing false as the second argument.
		RequestData.Instance.UsingHero (DataManager.Instance.HeroSelected.type, false);
	}

	private void OpenTabAttribute ()
	{
		// Ignored while the skill detail panel is open, so the detail is not left over the
		// attribute tab.
		if (!PanelSkillDetail.gameObject.activeSelf) {
			PanelAttribute.localScale = Vector3.one;
			PanelSkill.localScale = Vector3.zero;
			TabAttribute.GetComponent<Image> ().sprite = TabButtonOnOff [1];
			TabSkill.GetComponent<Image> ().sprite = TabButtonOnOff [0];
			TabSkill.OnDisableButton ();
			TabAttribute.OnEnableButton ();
		}
	}

	void SetClassHero (string classHero)
	{
		// An unrecognized class clears the icon, but the label keeps its previous text.
		switch (classHero) {
		case "Archer":
			ClassheroIcon.sprite = ClassHeroes [0];
			ClassheroLabel.text = Language.GetKey ("Archer");
			break;
		case "Warrior":
			ClassheroIcon.sprite = ClassHeroes [1];
			ClassheroLabel.text = Language.GetKey ("Warrior");
			break;
		case "Mage":
			ClassheroIcon.sprite = ClassHeroes [2];
			ClassheroLabel.text = Language.GetKey ("Mage");
			break;
		default:
			ClassheroIcon.sprite = null;
			break;
		}
	}

	/// <summary>
	/// Float stats are truncated to int except Agi and Crit, which are printed as they are. Every
	/// label is reset to white, which clears any green or red left by SetAttributeHeroDiffrence.
	/// </summary>
	public void SetAttributeHero (HeroParameter heroParameter)
	{
		HeroDamage.text = string.Format ("{0} - {1}", (int)heroParameter.MinDamage, (int)heroParameter.MaxDamage);
		HeroDamage.color = Color.white;
		HeroHP.text = ((int)heroParameter.Hp).ToString ();
		HeroHP.color = Color.white;
		HeroMana.text = ((int)heroParameter.Mana).ToString ();
		HeroMana.color = Color.white;
		HeroDef.text = ((int)heroParameter.Def).ToString ();
		HeroDef.color = Color.white;
		HeroDefRegen.text = ((int)heroParameter.DefRegen).ToString ();
		HeroDefRegen.color = Color.white;
		HeroManaRegen.text = ((int)heroParameter.ManaRegen).ToString ();
		HeroManaRegen.color = Color.white;
		HeroAgi.text = heroParameter.Agi.ToString ();
		HeroAgi.color = Color.white;
		HeroCrit.text = heroParameter.Crit.ToString ();
		HeroCrit.color = Color.white;
	}

	public void SetAttributeHeroDiffrence (HeroParameter afterHeroParameter, HeroParameter preHeroParameter)
	{
		// The direction is decided by MinDamage alone, and the max damage delta uses the same
		// arrow. For example, min 10 to 14 and max 20 to 25 shows "14(▲4) - 25(▲5)" in green.
		if (afterHeroParameter.MinDamage > preHeroParameter.MinDamage) {
			HeroDamage.text = string.Format ("{0}(▲{1}) - {2}(▲{3})", (int)afterHeroParameter.MinDamage, (int)afterHeroParameter.MinDamage - (int)preHeroParameter.MinDamage,
				(int)afterHeroParameter.MaxDamage, (int)afterHeroParameter.MaxDamage - (int)preHeroParameter.MaxDamage);
			HeroDamage.color = Color.green;
		} else if (afterHeroParameter.MinDamage < preHeroParameter.MinDamage) {
			HeroDamage.text = string.Format ("{0}(▼{1}) - {2}(▼{3})", (int)afterHeroParameter.MinDamage, -(int)afterHeroParameter.MinDamage + (int)preHeroParameter.MinDamage,
				(int)afterHeroParameter.MaxDamage, -(int)afterHeroParameter.MaxDamage + (int)preHeroParameter.MaxDamage);
			HeroDamage.color = Color.red;
		} else {
			HeroDamage.text = string.Format ("{0} - {1}", (int)afterHeroParameter.MinDamage, (int)afterHeroParameter.MaxDamage);
			HeroDamage.color = Color.white;
		}
		ShowTextDiffrenceAttributeHero (HeroHP, preHeroParameter.Hp, afterHeroParameter.Hp);
		ShowTextDiffrenceAttributeHero (HeroMana, preHeroParameter.Mana, afterHeroParameter.Mana);
		ShowTextDiffrenceAttributeHero (HeroDef, preHeroParameter.Def, afterHeroParameter.Def);
		ShowTextDiffrenceAttributeHero (HeroDefRegen, preHeroParameter.DefRegen, afterHeroParameter.DefRegen);
		ShowTextDiffrenceAttributeHero (HeroManaRegen, preHeroParameter.ManaRegen, afterHeroParameter.ManaRegen);
		ShowTextDiffrenceAttributeHero (HeroAgi, preHeroParameter.Agi, afterHeroParameter.Agi);
		// Crit is passed as non-integer, so it keeps up to two decimals.
		ShowTextDiffrenceAttributeHero (HeroCrit, preHeroParameter.Crit, afterHeroParameter.Crit, false);

	}

	/// <summary>
	/// Shows the new value with an arrow and the delta, in green for a rise and red for a drop, or
	/// plain white when equal. For example, pre 100 and after 120.7 gives "120(▲20)"; with isInt
	/// false, 1.5 to 1.75 gives "1.75(▲0.25)".
	/// </summary>
	void ShowTextDiffrenceAttributeHero (Text txt, float pre, float after, bool isInt = true)
	{
		if (after > pre) {
			if (isInt) {
				txt.text = ((int)after).ToString () + string.Format ("(▲{0})", (int)(after - pre));
			} else {
				txt.text = after.ToString () + string.Format ("(▲{0})", System.Math.Round (after - pre, 2));
			}
			txt.color = Color.green;
		} else if (after < pre) {
			if (isInt) {
				txt.text = ((int)after).ToString () + string.Format ("(▼{0})", (int)(-after + pre));
			} else {
				txt.text = after.ToString () + string.Format ("(▼{0})", System.Math.Round (-after + pre, 2));
			}
			txt.color = Color.red;
		} else {
			if (isInt) {
				txt.text = ((int)after).ToString ();
			} else {
				txt.text = System.Math.Round (after, 2).ToString ();
			}
			txt.color = Color.white;
		}
	}

	void SetDataSkill (Text txtName, SkillModelData hrMData)
	{
		txtName.text = Language.GetKey (hrMData.SkillName);
	}

	void SetInfoSkillHero (Image imgIcon, Sprite sprIcon)
	{
		imgIcon.sprite = sprIcon;
		// Resizes the image to the sprite's pixel size.
		imgIcon.SetNativeSize ();
	}

	public void CheckSlotSkillActive (int number)
	{
		// First every slot that has a lock icon is locked and greyed to 120/255. Then the first
		// number slots of each row are unlocked and set back to white. Slots without a lock icon
		// are never touched.
		for (int i = 0; i < listSlotSkill.Count; i++) {
			if (listSlotSkill [i].iconLock != null) {
				listSlotSkill [i].iconLock.gameObject.SetActive (true);
				listSlotSkill [i].gameObject.GetComponent<Image> ().color = new Color (120f / 255, 120f / 255, 120f / 255, 1);
			}
		}
		for (int i = 0; i < number; i++) {
			if (listSlotSkill [i].iconLock != null) {
				listSlotSkill [i].iconLock.gameObject.SetActive (false);
				listSlotSkill [i].gameObject.GetComponent<Image> ().color = Color.white;
			}
		}
		for (int i = 0; i < listSlotSkill2.Count; i++) {
			if (listSlotSkill2 [i].iconLock != null) {
				listSlotSkill2 [i].iconLock.gameObject.SetActive (true);
				listSlotSkill2 [i].gameObject.GetComponent<Image> ().color = new Color (120f / 255, 120f / 255, 120f / 255, 1);
			}
		}
		for (int i = 0; i < number; i++) {
			if (listSlotSkill2 [i].iconLock != null) {
				listSlotSkill2 [i].iconLock.gameObject.SetActive (false);
				listSlotSkill2 [i].gameObject.GetComponent<Image> ().color = Color.white;
			}
		}

	}

	public void UpdateLabelUsed (HERO_TYPE heroType)
	{
		// Only the rows whose type matches show the Used marker; all other rows hide it.
		for (int i = 0; i < listHero.Count; i++) {
			if (listHero [i].type == heroType) {
				listHero [i].Used.gameObject.SetActive (true);
			} else {
				listHero [i].Used.gameObject.SetActive (false);
			}
		}
	}

	public void CheckColorText (int avaiable, int require, Text label)
	{
		// Reaching the requirement exactly counts as enough, e.g. 500 of 500 shows white.
		if (avaiable >= require) {
			label.color = Color.white;
		} else {
			label.color = Color.red;
		}
	}
}
