/*
 * Drives the in-level heads-up display and reads hero, map and player state from the
 * GamePlayController, DataManager and GameManager singletons. Update polls that state every frame
 * for the hero bars and the dash cooldown, while gameplay code calls the public Show/Hide/OnLock
 * methods to change controls, counters and dialogs. At the end of a level, ShowLevelUp (its OK
 * button starts ShowVictory) or ShowGameOver build the result screens and reward lists. Every
 * scene change goes through the isChangeScene guard and then FadingScene, and a replay first asks
 * the backend to deduct stamina through UpdateStamina.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Firebase.Analytics;
using GameSparks.Api.Responses;
using SimpleJSON;
using Spine;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


/// <summary>
/// Scene-wide HUD component reached through the lazily found static Instance; most public methods
/// are entry points called by gameplay, tutorial and ad code.
/// </summary>
public class UIGamePlayController : MonoBehaviour {
    #region Variables

    /// <summary>
    /// Cached result of the first scene search; it stays null, and is searched again on every
    /// access, until a controller exists in the loaded scene.
    /// </summary>
    private static UIGamePlayController _instance;

    /// <summary>
    /// Returns the cached controller or finds one with FindObjectOfType, so callers get null when
    /// the scene has none.
    /// </summary>
    public static UIGamePlayController Instance {
        get {
            if (_instance == null)
                _instance = FindObjectOfType<UIGamePlayController>();

            return UIGamePlayController._instance;
        }
    }

    /// <summary>
    /// Overlay used by FadingScene, UpdateStamina and BlinkEyesComplete to show loading progress
    /// while a scene loads.
    /// </summary>
    public LoadingSceneController LoadingSceneController;

    /// <summary>
    /// Panels that OnHideAllControllButton and OnShowAllControllButton slide off and back on screen
    /// by changing their anchored positions.
    /// </summary>
    [Header("Pannel")] public GameObject BottomRight, BottomLeft, TopCenter, TopLeft;

    [Header("Joystick")] public Joystick joystick;

    [Header("Button Attack")] public Image imgButtonAttack;

    public GameObject HighLightBtnAttack,
        HighLightBtnDash;

    /// <summary>
    /// Skill buttons are stored 0-based, but every slot number passed to this class is 1-based, so
    /// slot n maps to sbcSkill[n - 1].
    /// </summary>
    [Header("Button skill")] public BtnCancelSkill btnCancelSkill;
    public SkillButtonController[] sbcSkill;

    [Header("Top Center")] public GameObject enemyCount;

    public GameObject tempCount;
    public Text txtNumberTemp;

    public GameObject TextShow;
    public Text txtNumberEnemy, txtShow;

    public GameObject BossHP;
    public Image BossHPProcess;
    public Text txtBossHP;

    [Header("Top Right")] public GameObject TopRight;

    [Header("Top Right")] public GameObject TopRightTutorial;

    public Image[] imgStarCollect;
    public Text txtGold;

    public GameObject StarContain;

    [Header("Tutorial")] public GameObject Hand;

    public GameObject TutorialBtnAttack,
        TutorialBtnDash,
        TutorialBtnSkill;

    public Map1Tutorial map1Tutorial;

    public Spine.Unity.SkeletonGraphic BlinkEyes;
    public Vector3 btnHomePos;
    public GameObject PanelMask, BtnHome;

    /// <summary>
    /// True while the tutorial hand pointer is visible.
    /// </summary>
    public bool IsActiveHand {
        get { return Hand.activeSelf; }
    }


    // Popup dialog reborn
    [Header("Dialog Reborn")]
    public GameObject DialogReborn;

    public UIButton btnVideos,
        btnDiamon;

    public Image countDownbtnVideos,
        countDownbtnDiamon;

    public GameObject btnDiamonMask;
    public Text TxtDialogReborn, TxtDialogRebornCountTime;
    /// <summary>
    /// Seconds left on the reborn dialog; ShowPopupReborn sets it to 5 and Update counts it down to
    /// drive both button fill images.
    /// </summary>
    private float countDownReborn = 0;

    //end
    // PopupYesNo
    [Header("Dialog yes no")]
    public GameObject DialogYesNo;

    public UIButton btnYes, btnNo;
    public Text TxtDialogYesNo;

    //end

    // PopupOk
    [Header("Dialog Ok")]
    public GameObject DialogOk;

    public UIButton btnOk;
    public Text TxtDialogOk;
    //end

    [Header("PopupSkillDetail Error NetWork")]
    public GameObject PosUpErrorNetWork;

    public UIButton btnErrornetWork;

    [Header("PopupSkillDetail not enought Stamina")]
    public GameObject PotUpStamina;

    public UIButton btnStaminaYes,
        btnStaminaNo;

    public Image imgCoolDownDashMash, imgCoolDownSwitchHero;

    /// <summary>
    /// Set when the player cancels an aiming skill, either from the cancel button or through
    /// OnCancelSkill.
    /// </summary>
    public bool CancelSkill = false;
    /// <summary>
    /// Lock flags that make the attack, dash and switch-hero handlers do nothing while true.
    /// </summary>
    private bool lockBtnAttack = false;
    private bool lockBtnDash = false;
    private bool lockBtnSwitchHero = false;

    /// <summary>
    /// Remaining dash cooldown of the current hero, or 0 when no hero exists yet, so the dash mask
    /// stays hidden before the hero spawns.
    /// </summary>
    private float DashCooldown {
        get {
            if (GamePlayController.Instance.CurrentHero != null) {
                return GamePlayController.Instance.CurrentHero.cooldownDash;
            }

            return 0;
        }
    }

    /// <summary>
    /// 1-based slot of the skill being aimed; OnCancelSkill indexes sbcSkill[SelectedSkill - 1], so
    /// it must be at least 1 when that method runs.
    /// </summary>
    public int SelectedSkill = 0;

    public RectTransform CanvasRect;

    [Header("Hero Info")] public Image HeroIcon, HeroHPBar, HeroManaBar, HeroDefBar;

    public GameObject BuffCoolDown;
    public Transform BuffCoolDownConten;
    public GameObject HeroDieImg;

    public Text PlayerLevel;
    public Text PlayerHp;
    public Text PlayerMana;

    public Transform DoorKeyConten;
    public GameObject PrefabKeyUI;

    /// <summary>
    /// Buff icons spawned by ShowBuffIcon; entries are added here and never removed in this class.
    /// </summary>
    public List<EffectCoolDownControl> listBuffCoolDown = new List<EffectCoolDownControl>();

    /// <summary>
    /// Per-level experience segments that ShowLevelHeroProcess animates on the victory screen; when
    /// the list is empty the hero bar is drawn full.
    /// </summary>
    public List<RunningProcess> listRunningProcess = new List<RunningProcess>();

    /// <summary>
    /// Guards that keep only one flash coroutine per bar running; each one is cleared by the
    /// callback passed to DoEffectHeroBar.
    /// </summary>
    bool effectHeroHPBar = false;
    bool effectHeroManaBar = false;
    bool effectHeroDefBar = false;

    [Header("End Game")]
    // end game
    public GameObject UIEndGame;

    public GameObject Victory;
    public Spine.Unity.SkeletonGraphic skeletonAnimationVictory;
    public Spine.Unity.SkeletonGraphic skeletonAnimationLevelUp;
    public Spine.Unity.SkeletonGraphic skeletonAnimationDefeat;

    public GameObject Lose, UIComplete, UIFail, UILevelUp;

    public UIButton BtnFailBackHome, BtnCompleteBackHome;

    public UIButton btnVictoryNext,
        btnVictoryRestart,
        btnVictoryHome,
        btnLoseRestart,
        btnLoseHome,
        btnLevelUpOk;

    public UIButton btnLoseAstrologyHome, btnVictoryAstrologyHome;


    public UIButton btnVictoryVideoAds;
    // end

    // Animation runing

    public const string Animation_Run0Star = "run_0star";
    public const string Animation_Run1Star = "run_1star";
    public const string Animation_Run2Star = "run_2star";
    public const string Animation_Run3Star = "run_3star";
    public const string Animation_Victory0Star = "victory_0star";
    public const string Animation_Victory1Star = "victory_1star";
    public const string Animation_Victory2Star = "victory_2star";
    public const string Animation_Victory3Star = "victory_3star";

    //end



    public GameObject VictoryExp;
    public GameObject VictoryGold;
    public Text txtVictoryExp, txtVictoryGold;
    public GameObject VictoryUIItem;
    public GameObject VictoryUIItemContain;
    public GameObject ListButton;

    /// <summary>
    /// One flag per star slot, filled in order by ShowCollectedStar; it has the same length as
    /// imgStarCollect.
    /// </summary>
    public bool[] StarCollect = new bool[3];

    public List<LevelUpItemContent> listLevelUpItemContent;
    public Text txtLevelUpLevel;

    public Text txtVictoryUserLevel, txtVictoryCurrentExp;
    public Image VictoryCurrentExpProgress, VictoryHeroIcon, VictoryHerobgSelected, VictoryHerobgNormal,
        VictoryHerobgLevelPromote;

    public Image[] VictoryListStar;

    public Sprite[] VictoryListbgNormal, VictoryListLevelPromote, ListStarSprire;

    public GridLayoutGroup Victorylayout;

    public Text txtVictoryHeroLevel, txtVictoryHeroEXP, txtVictoryHeroAddedEXP, txtVictoryPlayerAddedEXP;
    public Image VictoryCurrentHeroExpProgress;
    public GameObject VictoryHeroLevelUp;

    public GameObject ListButtonVictoryCampain, ListButtonVictoryAstrology, ListButtonLoseCampain, ListButtonLoseAstrology;

    [Header("Pause Game")]
    public PanelPause Pause;

    public AudioClip ingameSound;

    [Header("inventory Game")]
    public GameObject UIInventoryIngameItemPrefab;
    public GameObject InventoryIngameContent;
    public UIButton btnInventoryIngame;
   

    /// <summary>
    /// Counts inventory button presses; an even count before the press opens the panel and an odd
    /// count closes it.
    /// </summary>
    private int countbtnInventoryIngameClick = 0;

    /// <summary>
    /// Set once a scene change or restart request has begun, so repeated taps on home, next or
    /// restart cannot start a second load; a NOT_ENOUGH_STAMINA reply clears it again.
    /// </summary>
    private bool isChangeScene;

    /// <summary>
    /// Spine track index for the victory skeleton; it is raised before every animation, so each new
    /// animation goes on a track above the last.
    /// </summary>
    private int countTrack = 0;

    #endregion

    #region MonoBehaviour Callback

    /// <summary>
    /// The network-error button is wired here instead of in Start, so it already works if a failure
    /// arrives before Start runs.
    /// </summary>
    private void Awake() {
        btnErrornetWork.SetUpEvent(NetWorkError, false);
        CanvasRect = gameObject.GetComponent<RectTransform>();
    }

    /// <summary>
    /// Binds every end-game and dialog button to its handler; all home-style buttons share
    /// OnBtnHomeClick, and both restart buttons share OnBtnVictoryRestartClick.
    /// </summary>
    private void Start() {
        btnStaminaNo.SetUpEvent(OnBtnHomeClick, false);

        BtnFailBackHome.SetUpEvent(OnBtnHomeClick, false);
        BtnCompleteBackHome.SetUpEvent(OnBtnHomeClick, false);

        btnVictoryNext.SetUpEvent(OnBtnVictoryNextClick, false);
        btnVictoryRestart.SetUpEvent(OnBtnVictoryRestartClick, false);
        btnLoseRestart.SetUpEvent(OnBtnVictoryRestartClick, false);
        btnLoseHome.SetUpEvent(OnBtnHomeClick, false);
        btnVictoryHome.SetUpEvent(OnBtnHomeClick, false);


        btnLoseAstrologyHome.SetUpEvent(OnBtnHomeClick, false);
        btnVictoryAstrologyHome.SetUpEvent(OnBtnHomeClick, false);

        btnLevelUpOk.SetUpEvent(OnPULevelUpBtnOkClick, false);

        countbtnInventoryIngameClick = 0;
        btnInventoryIngame.SetUpEvent(OnBtnInventoryIngameClick, false);


        btnVictoryVideoAds.SetUpEvent(OnBtnVictoryVideoAdsClick, false);


        isChangeScene = false;

        // Loads the chapter music from the asset bundle and keeps it in ingameSound, so
        // PlayBackGroundMusic can replay it later.
        ingameSound = AssetBundleController.Instance.LoadFromBundleSound("0_InGameChap1");
        PlayBackGroundMusic();


        if (GlobalData.ModeGame == MODE_GAME.ASTROLOGY) {
            StarContain.SetActive(false);
        }

        // Tutorial chapter 0 means a first run: tutorial step 0 is shown, the hero is only created
        // once the tutorial calls back, and the tutorial variant of the top-right panel replaces
        // the normal one.
        if (DataManager.Instance.TutorialChap == 0) {
            map1Tutorial.OnShowTutorial(0);
            map1Tutorial.callback = () => { GamePlayController.Instance.InitCurrentHero(); };
            TopRight.SetActive(false);
            TopRightTutorial.SetActive(true);
        }
        else {
            TopRight.SetActive(true);
            TopRightTutorial.SetActive(false);
        }
    }


    /// <summary>
    /// Toggles the highlight only when the state differs, so calling it every frame does no
    /// redundant SetActive work.
    /// </summary>
    public void ActiveHighLightBtnAttack(bool active) {
        if (HighLightBtnAttack.activeSelf != active) {
            HighLightBtnAttack.SetActive(active);
        }
    }

    public void ActiveHighLightBtnDash(bool active) {
        if (HighLightBtnDash.activeSelf != active) {
            HighLightBtnDash.SetActive(active);
        }
    }

    /// <summary>
    /// Replaces ingameSound with the boss track, so any later PlayBackGroundMusic call keeps
    /// playing the boss music.
    /// </summary>
    public void PlayBossBackGroundMusic() {
        ingameSound = AssetBundleController.Instance.LoadFromBundleSound("0_InGameBoss");
        SoundController.Instance.PlayMusic(ingameSound, 1f, true);
    }

    public void PlayBackGroundMusic() {
        SoundController.Instance.PlayMusic(ingameSound, 1f, true);
    }

    /// <summary>
    /// Rebuilds the in-game inventory list: it empties the static item registry, destroys the old
    /// children and spawns a pooled entry for each item with a count above zero.
    /// </summary>
    public void SetUpInventoryIngame()
    {
        UIInventoryIngameItem.AllUIInventoryIngameItem.Clear();
        foreach (Transform child in InventoryIngameContent.transform) {
            GameObject.Destroy(child.gameObject);
        }

        foreach (var item in DataManager.Instance.ListItemInventoryInGame) {
            if (item.number > 0) {
                GameObject itemIngame = SmartPool.Instance.Spawn(UIInventoryIngameItemPrefab, Vector3.zero, Quaternion.identity);
                itemIngame.transform.SetParent(InventoryIngameContent.transform);
                itemIngame.transform.localPosition = Vector3.zero;
                itemIngame.transform.localScale = Vector3.one;
                itemIngame.GetComponent<UIInventoryIngameItem>().SetUpData(item);
            }
        }
    }

    /// <summary>
    /// Spine completion handler; it unsubscribes itself first, so it runs once per subscription
    /// made by OnPlayAnimationBody.
    /// </summary>
    private void OnAnimationEndGameComplete(TrackEntry trackEntry) {
        skeletonAnimationVictory.AnimationState.Complete -= OnAnimationEndGameComplete;

        Debug.Log(trackEntry.Animation.Name);
        // A finished victory animation is followed by the looping run animation with the same star
        // count, played without a reset so the pose carries over; for example victory_2star on
        // track 1 is followed by run_2star on track 2. A completed run loop matches no case and
        // only unsubscribes.
        switch (trackEntry.Animation.Name) {
            case Animation_Victory0Star:
                OnPlayAnimationBody(Animation_Run0Star, true, false);
                break;
            case Animation_Victory1Star:
                OnPlayAnimationBody(Animation_Run1Star, true, false);
                break;
            case Animation_Victory2Star:
                OnPlayAnimationBody(Animation_Run2Star, true, false);
                break;
            case Animation_Victory3Star:
                OnPlayAnimationBody(Animation_Run3Star, true, false);
                break;
        }
    }

    /// <summary>
    /// Plays a named animation on the victory skeleton on a fresh track and subscribes the
    /// completion handler; with resetAnimation true it first restores the setup pose and clears
    /// every track.
    /// </summary>
    protected void OnPlayAnimationBody(string animationName, bool loop, bool resetAnimation = true) {
        countTrack++;
        skeletonAnimationVictory.AnimationState.Complete += OnAnimationEndGameComplete;
        if (resetAnimation) {
            skeletonAnimationVictory.Skeleton.SetToSetupPose();
            skeletonAnimationVictory.AnimationState.ClearTracks();
        }

        skeletonAnimationVictory.AnimationState.SetAnimation(countTrack, animationName, loop);
        skeletonAnimationVictory.timeScale = 1f;
    }

    /// <summary>
    /// Frame counter that limits the hero bar refresh in Update to once every 25 frames.
    /// </summary>
    private int countUpdateHeroParameter = 0;
    private void Update() {
        countUpdateHeroParameter++;
        
        // The bars are refreshed only when a hero exists and 25 frames have passed since the last
        // refresh.
        if (GamePlayController.Instance.CurrentHero != null && countUpdateHeroParameter >= 25) {
            countUpdateHeroParameter = 0;
            // The HP bar flashes on any change in fill, but the mana and armour bars flash only
            // when their fill moves by more than 0.1; for example, mana going from 0.50 to 0.55
            // updates silently, while 0.50 to 0.65 flashes.
            if (HeroHPBar.fillAmount != GamePlayController.Instance.CurrentHero.OnGetPercentCurrentHP() && !effectHeroHPBar) {
                effectHeroHPBar = true;
                StartCoroutine(DoEffectHeroBar(HeroHPBar, DataManager.Instance.GamePlayResource.ImageHpNomarl, DataManager.Instance.GamePlayResource.ImageHpHighLight, () => {  effectHeroHPBar = false; } ));
            }
            HeroHPBar.fillAmount = GamePlayController.Instance.CurrentHero.OnGetPercentCurrentHP();

            if (Mathf.Abs(HeroManaBar.fillAmount - GamePlayController.Instance.CurrentHero.OnGetPercentCurrentMana()) > 0.1f && !effectHeroManaBar) {
                effectHeroManaBar = true;
                StartCoroutine(DoEffectHeroBar(HeroManaBar, DataManager.Instance.GamePlayResource.ImageManaNomarl, DataManager.Instance.GamePlayResource.ImageManaHighLight, () => { effectHeroManaBar = false; } ));
            }
            HeroManaBar.fillAmount = GamePlayController.Instance.CurrentHero.OnGetPercentCurrentMana();

            if (Mathf.Abs(HeroDefBar.fillAmount - GamePlayController.Instance.CurrentHero.OnGetPercentCurrentDef()) > 0.1f && !effectHeroDefBar) {
                effectHeroDefBar = true;
                StartCoroutine(DoEffectHeroBar(HeroDefBar, DataManager.Instance.GamePlayResource.ImageDefNomarl, DataManager.Instance.GamePlayResource.ImageDefHighLight, () => { effectHeroDefBar = false; } ));
            }
            HeroDefBar.fillAmount = GamePlayController.Instance.CurrentHero.OnGetPercentCurrentDef();

            PlayerHp.text = GamePlayController.Instance.CurrentHero.OnGetStringCurrentHP();
            PlayerMana.text = GamePlayController.Instance.CurrentHero.OnGetStringCurrentMana();
        }

        // A running dash cooldown shows the mask and keeps dash locked every frame. Fill is the
        // cooldown divided by 5, so 2.5 gives 0.5.
        if (DashCooldown > 0) {
            if (!imgCoolDownDashMash.gameObject.activeSelf) {
                imgCoolDownDashMash.gameObject.SetActive(true);
            }

            imgCoolDownDashMash.fillAmount = DashCooldown / 5;
            OnLockDash(true);
        }
        else {
            // The dash is released only on the frame the mask switches off, which happens when the
            // cooldown reaches zero after the mask was shown.
            if (imgCoolDownDashMash.gameObject.activeSelf) {
                imgCoolDownDashMash.gameObject.SetActive(false);
                OnLockDash(false);
            }
        }

        // Counts down with unscaled time, so it runs while the game is paused by timeScale 0. For
        // example, 2.5 seconds left gives both buttons a fill of 0.5.
        if (DialogReborn.activeSelf) {
            countDownReborn -= Time.unscaledDeltaTime;
            countDownbtnDiamon.fillAmount = countDownReborn / 5;
            countDownbtnVideos.fillAmount = countDownReborn / 5;
        }

        // Escape, which is the back button on Android, toggles the pause panel, but only while the
        // game state is playing or paused.
        if (Input.GetKeyUp(KeyCode.Escape)) {
            if (GamePlayController.Instance.gameState == GAME_STATE.playing || GamePlayController.Instance.gameState == GAME_STATE.pause) {
                if (Pause.gameObject.activeSelf) {
                    Pause.OnHide();
                }
                else {
                    Pause.OnShow();
                }
            }
        }
    }

    /// <summary>
    /// Shared flash routine for all three bars: after one frame it swaps between the highlight and
    /// normal sprites twice, 0.1 seconds apart, then calls action, which the callers use to clear
    /// their guard flag.
    /// </summary>
    IEnumerator DoEffectHeroBar(Image source, Sprite normal, Sprite HighLight, System.Action action) {
        yield return null;
        source.sprite = HighLight;
        yield return new WaitForSeconds(0.1f);
        source.sprite = normal;
        yield return new WaitForSeconds(0.1f);
        source.sprite = HighLight;
        yield return new WaitForSeconds(0.1f);
        source.sprite = normal;
        yield return new WaitForSeconds(0.1f);
        action();
    }

    #endregion

    #region Common Methods

    /// <summary>
    /// Shows the current run's gold from GamePlayController.
    /// </summary>
    public void UpdateGoldTxt() {
        txtGold.text = GamePlayController.Instance.gold.ToString();
    }

    #endregion

    /// <summary>
    /// Sends an attack to the current hero unless OnLockAttack has locked the button; it needs a
    /// current hero.
    /// </summary>
    public void OnBtnAttackClick() {
        if (!lockBtnAttack) {
            GamePlayController.Instance.CurrentHero.OnAttack();
        }
    }

    /// <summary>
    /// Fills each skill button from the hero's skill in slot i + 1, hides buttons whose slot is
    /// empty, and sets the attack icon, hero portrait and level text.
    /// </summary>
    public void SetUpHeroController() {
        SkillModelData slotModel;
        for (int i = 0; i < sbcSkill.Length; i++) {
            slotModel = GamePlayController.Instance.CurrentHero.heroUsingModel.GetSkillModelDataBySlot(i + 1);
            if (slotModel != null) {
                sbcSkill[i].SetupData(i + 1, slotModel.TypeOfControll, slotModel);
            }
            else {
                sbcSkill[i].HideBtn();
            }
        }

        imgButtonAttack.sprite = GamePlayController.Instance.CurrentHero.iconAttack;

        HeroIcon.sprite = DataManager.Instance.OnGetHeroIcon(GamePlayController.Instance.CurrentHero.heroUsingModel.type);
        PlayerLevel.text = "Lv" + DataManager.Instance.HeroUsed.level;
    }

    /// <summary>
    /// Type 0 restores the hero's attack icon and type 1 shows the action sprite; any other value
    /// leaves the sprite unchanged.
    /// </summary>
    public void ChangeImageBtnAttack(int type) {
        switch (type) {
            case 0:
                // default attack
                imgButtonAttack.sprite = GamePlayController.Instance.CurrentHero.iconAttack;
                break;
            case 1:
                // Action
                imgButtonAttack.sprite = DataManager.Instance.GamePlayResource.BtnActionObj;
                break;
        }
    }

    public void OnShowCancelSkill(bool active) {
        btnCancelSkill.gameObject.SetActive(active);
    }

    /// <summary>
    /// Ends skill aiming on the hero's seek zone and gives rotation control back to the joystick;
    /// it also sets CancelSkill so skill code can tell the skill was cancelled.
    /// </summary>
    public void OnCalcelSkillClick() {
        Debug.Log("OnCalcelSkillClick()");
        CancelSkill = true;
        GamePlayController.Instance.CurrentHero.seekZoneController._isUsingSkill = false;
        joystick.IsRotation = false;
        GamePlayController.Instance.CurrentHero.lockRotateByJoystick = false;
    }

    /// <summary>
    /// A dash happens only when the button is unlocked and the hero allows a skill. The lock is
    /// applied at once, and Update keeps it while the hero's dash cooldown is above zero.
    /// </summary>
    public void OnDashClick() {
        if (!lockBtnDash) {

            if (GamePlayController.Instance.CurrentHero.CanDoSkill()) {
                GamePlayController.Instance.CurrentHero.OnDash();
                OnLockDash(true);
            }
        }
    }

    /// <summary>
    /// slot is 1-based; slot 1 locks sbcSkill[0].
    /// </summary>
    public void OnLockSkill(int slot, bool bLock) {
        sbcSkill[slot - 1].OnLockBtn(bLock);
    }

    public void OnLockDash(bool bLock) {
        lockBtnDash = bLock;
    }

    public void OnLockSwitchHero(bool bLock) {
        lockBtnSwitchHero = bLock;
    }

    public void OnLockAttack(bool bLock) {
        lockBtnAttack = bLock;
    }

    public void OnShowHeroDieSign() {
        HeroDieImg.SetActive(true);
    }

    /// <summary>
    /// Updates the aimed skill's joystick image to show whether releasing now would cancel;
    /// SelectedSkill must be a valid 1-based slot.
    /// </summary>
    public void OnCancelSkill(bool cancel) {
        Debug.Log("OnCancelSkill()");
        sbcSkill[SelectedSkill - 1].OnChangeJoyStickImage(cancel);
        CancelSkill = cancel;
    }

    /// <summary>
    /// Fills the first uncollected star slot and pops its icon from scale 0 to 1.2 and back to 1
    /// over 0.6 seconds. When all three are collected, the call does nothing.
    /// </summary>
    public void ShowCollectedStar() {
        int star = 0;
        for (int i = 0; i < StarCollect.Length; i++) {
            if (!StarCollect[i]) {
                star = i;
                StarCollect[i] = true;
                imgStarCollect[star].gameObject.SetActive(true);
                imgStarCollect[star].gameObject.transform.localScale = Vector3.zero;
                imgStarCollect[star].gameObject.transform.DOScale(1.2f, 0.3f).OnComplete(() => {
                    imgStarCollect[star].gameObject.transform.DOScale(1, 0.3f);
                });
                return;
            }
        }
    }

    /// <summary>
    /// Spawns a key icon named after its number, so RemoveKeyIcon can find it by name later.
    /// </summary>
    public void ShowKeyIcon(int number) {
        GameObject keyIcon = SmartPool.Instance.Spawn(PrefabKeyUI, Vector3.zero, Quaternion.identity);
        keyIcon.transform.parent = DoorKeyConten;
        keyIcon.transform.localScale = Vector3.one;
        keyIcon.name = number.ToString();

        keyIcon.GetComponentInChildren<Text>().text = number.ToString();
    }

    /// <summary>
    /// Looks up the key icon by its number name and returns it to the pool; Find returns null when
    /// no icon has that name, so the call then throws.
    /// </summary>
    public void RemoveKeyIcon(int Number) {
        SmartPool.Instance.Despawn(DoorKeyConten.Find(Number.ToString()).gameObject);
    }

    /// <summary>
    /// Spawns a buff icon under the buff container, starts its cooldown display and records it in
    /// listBuffCoolDown.
    /// </summary>
    public void ShowBuffIcon(float cd, Sprite icon) {
        var buffIcon = SmartPool.Instance.Spawn(BuffCoolDown, Vector3.zero, Quaternion.identity);
        buffIcon.transform.SetParent(BuffCoolDownConten);
        buffIcon.transform.localScale = Vector3.one;

        var control = buffIcon.GetComponent<EffectCoolDownControl>();
        control.SetupData(cd, icon);
        listBuffCoolDown.Add(control);
    }

    /// <summary>
    /// Hides the enemy counter after 1 second, or on the next tween update when now is true.
    /// Passing false for ignoreTimeScale makes the delay follow timeScale, so it does not run down
    /// while the game is paused.
    /// </summary>
    public void HideTextEnemyCamp(bool now = false) {
        float delay = 1f;
        if (now) {
            delay = 0;
        }

        DOVirtual.DelayedCall(delay, () => {
            enemyCount.SetActive(false);
        }, false);
    }

    /// <summary>
    /// Hides the wave text panel, not the enemy counter.
    /// </summary>
    public void HideTextEnemyCampImmediately() {
        TextShow.SetActive(false);
    }

    /// <summary>
    /// Shows progress as current over total, for example "3 / 10".
    /// </summary>
    public void ShowTextEnemyCamp(int current, int total) {
        enemyCount.SetActive(true);
        txtNumberEnemy.text = current + " / " + total;
    }

    public void HideTextTextTempCount() {
        tempCount.SetActive(false);
    }


    public void ShowTextTempCount(int current, int total) {
        tempCount.SetActive(true);
        txtNumberTemp.text = current + " / " + total;
    }

    public void ShowTextNextWave(int current) {
        TextShow.SetActive(true);
        txtShow.text = "Next Wave is coming in " + current;
    }

    /// <summary>
    /// Instantiates the boss warning prefab named warningBoss from the bundle, centred on
    /// this canvas at unit scale.
    /// </summary>
    public void ShowWarningBoss(string warningBoss) {
        GameObject warning = Instantiate(AssetBundleController.Instance.LoadFromBundleBoss(warningBoss), Vector3.zero, Quaternion.identity);
        warning.transform.parent = gameObject.transform;
        warning.transform.localPosition = Vector3.zero;
        warning.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Fill is current over full HP, so 300 of 1200 gives 0.25; at exactly 0 HP the bar is hidden
    /// again.
    /// </summary>
    public void ShowBossHP(int currentHp, int fullHp) {
        if (!BossHP.activeSelf) {
            BossHP.SetActive(true);
        }

        BossHPProcess.fillAmount = (float)currentHp / (float)fullHp;
        txtBossHP.text = string.Format("{0}/{1}", currentHp, fullHp);
        if (currentHp == 0) {
            BossHP.SetActive(false);
        }
    }

    public void OnShowAllControllButton() {
        ShowSkillAndAttack();
        ShowTopLeft();
        ShowJoyStick();
    }

    /// <summary>
    /// Slides the top-left panel back to its on-screen offset.
    /// </summary>
    void ShowTopLeft() {
        TopLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(36f, 0);
    }

    /// <summary>
    /// Brings the skill panel back on screen and unlocks the attack button.
    /// </summary>
    public void ShowSkillAndAttack() {
        BottomRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(-60, 0);
        OnLockAttack(false);
    }

    /// <summary>
    /// Brings the joystick back on screen and lets it take touches again.
    /// </summary>
    public void ShowJoyStick() {
        BottomLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        joystick.canTouch = true;
    }

    /// <summary>
    /// Runs on both gaining and losing focus and ignores the argument; ShowPause decides whether
    /// the panel actually opens.
    /// </summary>
    void OnApplicationFocus(bool hasFocus) {
        ShowPause();
    }

    void OnApplicationPause(bool pauseStatus) {
        ShowPause();
    }

    /// <summary>
    /// Opens the revive dialog with a 5 second countdown. The diamond option is wired only when the
    /// player has at least 10 diamonds; otherwise that button is hidden and its mask is shown.
    /// </summary>
    public void ShowPopupReborn(string text, UnityAction actionDiamond, UnityAction actionVideos) {
        countDownReborn = 5f;
        DialogReborn.SetActive(true);
        TxtDialogReborn.text = text;
        if (GameManager.Instance.Diamond >= 10) {
            btnDiamon.SetUpEvent(actionDiamond, false);
        }
        else {
            btnDiamon.gameObject.SetActive(false);
            btnDiamonMask.SetActive(true);
        }

        btnVideos.SetUpEvent(actionVideos, false);
    }

    /// <summary>
    /// Clears both revive handlers and the server-busy flag, so a button on the hidden dialog
    /// cannot fire an old action.
    /// </summary>
    public void HideDialogReBorn() {
        DataManager.Instance.isConnectingServer = false;
        btnDiamon.SetUpEvent(null, false);
        DialogReborn.SetActive(false);
        btnVideos.SetUpEvent(null, false);
    }


    /// <summary>
    /// Shows the yes/no dialog; each action runs on its button, and callers close the dialog with
    /// HideDialogYesNo.
    /// </summary>
    public void ShowPopupYesNo(string text, UnityAction actionYes, UnityAction actionNo) {
        DialogYesNo.SetActive(true);
        TxtDialogYesNo.text = text;

        btnYes.SetUpEvent(actionYes, false);
        btnNo.SetUpEvent(actionNo, false);
    }

    /// <summary>
    /// Closes any yes/no dialog before showing the OK dialog, so only one of the two is visible.
    /// </summary>
    public void ShowDialogOk(string text, UnityAction actionOk) {
        DialogYesNo.SetActive(false);
        DialogOk.SetActive(true);
        TxtDialogOk.text = text;

        btnOk.SetUpEvent(actionOk, false);
    }

    /// <summary>
    /// Resets the server-busy flag and removes both handlers before hiding the dialog.
    /// </summary>
    public void HideDialogYesNo() {
        DataManager.Instance.isConnectingServer = false;
        btnYes.SetUpEvent(null, false);
        DialogYesNo.SetActive(false);
        btnNo.SetUpEvent(null, false);
    }

    public void HideDialogOk() {
        DialogOk.SetActive(false);
    }

    /// <summary>
    /// Slides both control panels 800 units off screen and stops the joystick from taking touches.
    /// </summary>
    public void OnHideAllControllButton() {
        BottomRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(800, 0);
        BottomLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(-800, 0);
        joystick.canTouch = false;
    }

    /// <summary>
    /// Level-up sequence: the panel opens, the skeleton appears after 0.4 seconds and shrinks from
    /// 5x to normal scale over 0.2 seconds, and the detail rows fill in 0.4 seconds later.
    /// </summary>
    public IEnumerator ShowLevelUp(int Level, float PreCurrentSatamina, float NextCurrentSatamina, float PremaxStamina, float NextmaxStamina, List<string> unlock) {
        UIEndGame.SetActive(true);
        skeletonAnimationLevelUp.gameObject.transform.parent.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.4f);
        skeletonAnimationLevelUp.gameObject.SetActive(true);
        skeletonAnimationLevelUp.gameObject.transform.localScale = new Vector3(5f, 5f, 5f);
        skeletonAnimationLevelUp.gameObject.transform.DOScale(Vector3.one, 0.2f);
        txtLevelUpLevel.text = Level.ToString();
        yield return new WaitForSeconds(0.4f);
        UILevelUp.SetActive(true);
        // Rows 0 to 2 are fixed: stamina, max stamina, and hero max level shown as the player
        // level minus one going to the player level. Each unlock string takes a row from index 3,
        // so the list needs at least 3 + unlock.Count entries.
        listLevelUpItemContent[0].SetUpData(0, PreCurrentSatamina, NextCurrentSatamina, Language.GetKey("GAMEPLAY_TEXT_STAMINA"));
        listLevelUpItemContent[1].SetUpData(1, PremaxStamina, NextmaxStamina, Language.GetKey("GAMEPLAY_TEXT_MAX_STAMINA"));
        listLevelUpItemContent[2].SetUpData(2, DataManager.Instance.PlayerData.Level.get() - 1, DataManager.Instance.PlayerData.Level.get(), Language.GetKey("GAMEPLAY_TEXT_MAX_LEVEL_HERO"));
        if (unlock.Count > 0) {
            for (int i = 3; i < 3 + unlock.Count; i++) {
                listLevelUpItemContent[i].gameObject.SetActive(true);
                listLevelUpItemContent[i].SetUpData(i, 0, 0, unlock[i - 3]);
            }
        }

        yield return null;
    }

    /// <summary>
    /// Alternates show and hide on each press; the count starts at 0, so the first press opens the
    /// panel.
    /// </summary>
    public void OnBtnInventoryIngameClick() {
        OnShowInventoryIngame(countbtnInventoryIngameClick % 2 == 0);
        countbtnInventoryIngameClick++;
    }

    /// <summary>
    /// The panel is never disabled; it is moved between an on-screen x of -144 and an off-screen x
    /// of 1318.
    /// </summary>
    private void OnShowInventoryIngame(bool isShow) {
        if (isShow) {
            InventoryIngameContent.transform.localPosition = new Vector3(-144f, -260, 0);
        }
        else {
            InventoryIngameContent.transform.localPosition = new Vector3(1318f, -260, 0);
        }
    }

    /// <summary>
    /// Closes the level-up screen and continues to the victory screen.
    /// </summary>
    public void OnPULevelUpBtnOkClick() {
        skeletonAnimationLevelUp.gameObject.transform.parent.gameObject.SetActive(false);
        UILevelUp.SetActive(false);
        StartCoroutine(ShowVictory());
    }

    /// <summary>
    /// Victory sequence: the sound plays, and after 0.8 seconds the star-specific animation starts;
    /// 1.4 seconds later the experience, gold, hero and reward panels fill in.
    /// </summary>
    public IEnumerator ShowVictory() {
        SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_Victory"), 1, false);
        yield return new WaitForSeconds(0.8f);
        VictoryHeroIcon.sprite = DataManager.Instance.OnGetHeroIcon(GamePlayController.Instance.CurrentHero.heroUsingModel.type);
        UIEndGame.SetActive(true);
        skeletonAnimationVictory.gameObject.transform.parent.gameObject.SetActive(true);
       
        // Only star counts 0 to 3 start an animation; any other value skips it.
        switch (GamePlayController.Instance.Star) {
            case 0:
                OnPlayAnimationBody(Animation_Victory0Star, false, true);
                break;
            case 1:
                OnPlayAnimationBody(Animation_Victory1Star, false, true);
                break;
            case 2:
                OnPlayAnimationBody(Animation_Victory2Star, false, true);
                break;
            case 3:
                OnPlayAnimationBody(Animation_Victory3Star, false, true);
                break;
        }

        yield return new WaitForSeconds(1.4f);
        Victory.SetActive(true);
        VictoryExp.SetActive(true);
        VictoryGold.SetActive(true);
        txtVictoryUserLevel.text = GameManager.Instance.PlayerLevel.ToString();
        // Player experience is shown as current over max, and the bar uses the same ratio; for
        // example, 150/600 gives a fill of 0.25.
        txtVictoryCurrentExp.text =
            DataManager.Instance.PlayerData.PlayerExp.get() + "/" + DataManager.Instance.PlayerData.MaxEXP.get();
        VictoryCurrentExpProgress.fillAmount = (float)DataManager.Instance.PlayerData.PlayerExp.get() /
                                               (float)DataManager.Instance.PlayerData.MaxEXP.get();
        txtVictoryGold.text = GamePlayController.Instance.gold.ToString();

        SetUpVictoryDataHero();

        

        // When items are already stored in DataManager.itemOngames, each level bonus is merged
        // into that list by itemType before display: a matching entry gets the bonus value added,
        // and a new type is appended.
        if (DataManager.Instance.itemOngames.Count > 0) 
        {
            for (int i = 0; i < GamePlayController.Instance.ListBonus.Count; i++) {
                int index = int.MaxValue;

                if (DataManager.Instance.itemOngames.Count > 0) {
                    for (int j = 0; j < DataManager.Instance.itemOngames.Count; j++) {
                        if (DataManager.Instance.itemOngames[j].itemType == GamePlayController.Instance.ListBonus[i].itemType) {
                            index = j;
                            break;
                        }
                    }
                }

                // int.MaxValue marks "no entry of this type found"; a bonus of gold 20 on a stored
                // gold 50 becomes a single gold entry of 70.
                if (index != int.MaxValue) {
                    DataManager.Instance.itemOngames[index].value += GamePlayController.Instance.ListBonus[i].value;
                }
                else {
                    DataManager.Instance.itemOngames.Add(new ItemIngame(GamePlayController.Instance.ListBonus[i].itemType, GamePlayController.Instance.ListBonus[i].itemTypeUse, GamePlayController.Instance.ListBonus[i].shortCode, GamePlayController.Instance.ListBonus[i].value));
                }
            }

            // Gold entries are added to the run's gold and shown in the gold text, not as item
            // tiles; every other entry gets a pooled reward tile with its tooltip.
            for (int i = 0; i < DataManager.Instance.itemOngames.Count; i++) {
                if (DataManager.Instance.itemOngames[i].itemType == "gold") {
                    

                    GamePlayController.Instance.gold += (int)DataManager.Instance.itemOngames[i].value;
                    txtVictoryGold.text = GamePlayController.Instance.gold.ToString();
                }
                else {
                    GameObject rewardTile = SmartPool.Instance.Spawn(VictoryUIItem, Vector3.zero, Quaternion.identity);
                    rewardTile.transform.SetParent(VictoryUIItemContain.transform);
                    rewardTile.transform.localScale = Vector3.one;
                    rewardTile.GetComponent<VictoryUIItem>().SetUpData(new ItemIngame(DataManager.Instance.itemOngames[i].itemType, DataManager.Instance.itemOngames[i].itemTypeUse, DataManager.Instance.itemOngames[i].shortCode, DataManager.Instance.itemOngames[i].value));
                    rewardTile.GetComponentInChildren<ToolTipItem>().enabled = true;
                    rewardTile.GetComponentInChildren<ToolTipItem>().SetupData(DataManager.Instance.itemOngames[i].shortCode);
                }

                // Any item type containing "_soulstone" is also reported to Firebase Analytics
                // with its amount.
                if (DataManager.Instance.itemOngames[i].itemType.Contains("_soulstone")) {
                    FirebaseAnalytics.LogEvent("source_souldStone", "number", DataManager.Instance.itemOngames[i].value);
                }
            }
        }
        else {
            // With no stored items, the level bonus list is shown directly, using the same gold
            // and tile rules.
            for (int i = 0; i < GamePlayController.Instance.ListBonus.Count; i++) {
                if (GamePlayController.Instance.ListBonus[i].itemType == "gold") {
                    

                    GamePlayController.Instance.gold += (int)GamePlayController.Instance.ListBonus[i].value;
                    txtVictoryGold.text = GamePlayController.Instance.gold.ToString();
                }
                else {
                    GameObject rewardTile = SmartPool.Instance.Spawn(VictoryUIItem, Vector3.zero, Quaternion.identity);
                    rewardTile.transform.SetParent(VictoryUIItemContain.transform);
                    rewardTile.transform.localScale = Vector3.one;
                    rewardTile.GetComponent<VictoryUIItem>().SetUpData(GamePlayController.Instance.ListBonus[i]);
                    rewardTile.GetComponentInChildren<ToolTipItem>().enabled = true;
                    rewardTile.GetComponentInChildren<ToolTipItem>().SetupData(GamePlayController.Instance.ListBonus[i].shortCode);
                }
            }
        }

        // Button
        switch (GlobalData.ModeGame) {
            case MODE_GAME.ASTROLOGY:
                ListButtonVictoryCampain.SetActive(false);
                ListButtonVictoryAstrology.SetActive(true);
                btnVictoryVideoAds.gameObject.SetActive(false);
                break;
            // In campaign mode, the video-ads offer appears only from tutorial chapter 6 onward,
            // and Next is hidden on the last map (index TotalLevel - 1).
            case MODE_GAME.CAMPAIGN:
                ListButtonVictoryCampain.SetActive(true);
                ListButtonVictoryAstrology.SetActive(false);
                if (DataManager.Instance.TutorialChap >= 6) {
                    btnVictoryVideoAds.gameObject.SetActive(true);
                }

                if (GameManager.Instance.CurrentSelectedMap == DataManager.Instance.TotalLevel - 1) {
                    btnVictoryNext.gameObject.SetActive(false);
                }

                // Finishing map 0 in chapter 2, map 1 in chapter 14 or map 2 in chapter 16
                // advances the tutorial one chapter and points the hand at the home button.
                if (GameManager.Instance.CurrentSelectedMap == 0 && DataManager.Instance.TutorialChap == 2) {
                    DataManager.Instance.TutorialChap = 3;
                    ShowHandOnBtnHome();
                }

                if (DataManager.Instance.TutorialChap == 14 && GameManager.Instance.CurrentSelectedMap == 1) {
                    DataManager.Instance.TutorialChap = 15;
                    ShowHandOnBtnHome();
                }
                if (DataManager.Instance.TutorialChap == 16 && GameManager.Instance.CurrentSelectedMap == 2) {
                    DataManager.Instance.TutorialChap = 17;
                    ShowHandOnBtnHome();
                }
                break;
        }
    }

    /// <summary>
    /// Adds the video reward gold to the run total and refreshes the victory gold text.
    /// </summary>
    public void ReUpdateGoldAfterVideoAds(int gold) {
        GamePlayController.Instance.gold += gold;
        txtVictoryGold.text = GamePlayController.Instance.gold.ToString();
    }

    /// <summary>
    /// Redraws the player level and experience bar after the ad reward has changed the stored
    /// experience.
    /// </summary>
    public void ReUpdateExpAfterVideoAds() {
        txtVictoryUserLevel.text = GameManager.Instance.PlayerLevel.ToString();
        txtVictoryCurrentExp.text =
            DataManager.Instance.PlayerData.PlayerExp.get() + "/" + DataManager.Instance.PlayerData.MaxEXP.get();
        VictoryCurrentExpProgress.fillAmount = (float)DataManager.Instance.PlayerData.PlayerExp.get() /
                                               (float)DataManager.Instance.PlayerData.MaxEXP.get();
        // end set up exp
    }

    /// <summary>
    /// Defeat sequence: the sound plays, after one frame the defeat skeleton is shown, and 1.4
    /// seconds later the lose panel appears with the button row for the current mode.
    /// </summary>
    public IEnumerator ShowGameOver() {
        SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_Defeat"), 1, false);
        yield return null;

        UIEndGame.SetActive(true);
        skeletonAnimationDefeat.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.4f);
        Lose.SetActive(true);

        switch (GlobalData.ModeGame) {
            case MODE_GAME.ASTROLOGY:
                ListButtonLoseAstrology.SetActive(true);
                ListButtonLoseCampain.SetActive(false);
                break;
            case MODE_GAME.CAMPAIGN:
                ListButtonLoseAstrology.SetActive(false);
                ListButtonLoseCampain.SetActive(true);
                break;
        }
    }

    public void ShowComplete() {
        UIComplete.SetActive(true);
    }

    public void ShowFail() {
        UIFail.SetActive(true);
    }

    /// <summary>
    /// Runs once per scene: clears the enemy camps, shows a full-screen ad, and only after the ad
    /// callback loads scene 1.
    /// </summary>
    public void OnBtnHomeClick() {
        if (isChangeScene == false) {
            EnemyCamp.ClearALlCamp();

            isChangeScene = true;
            AdsManager.Instance.ShowFullAdmob(() => {
                StartCoroutine(FadingScene(1));
            });
        }
    }


    /// <summary>
    /// Fills the hero card on the victory screen: background by colour, promotion stars, hero
    /// level, and the experience gained by the hero and by the player for the current map.
    /// </summary>
    public void SetUpVictoryDataHero() {
        HeroUsingModel heroUsed = DataManager.Instance.HeroUsed;

        VictoryHerobgNormal.sprite = VictoryListbgNormal[heroUsed.color];
        if (heroUsed.levelColor == 0) {
            VictoryHerobgLevelPromote.gameObject.SetActive(false);
        }
        else {
            VictoryHerobgLevelPromote.gameObject.SetActive(true);
            VictoryHerobgLevelPromote.sprite = VictoryListLevelPromote[heroUsed.levelPromote - 1];
        }

        txtVictoryHeroLevel.text = heroUsed.level.ToString();
        txtVictoryHeroAddedEXP.text = "EXP +" + GamePlayController.Instance.exp;
        txtVictoryPlayerAddedEXP.text =
            "EXP +" + DataManager.Instance.ListDataMap[GameManager.Instance.CurrentSelectedMap].exp;
        // End level Hero

        int starSprite = 0;
        // Promotion level picks the star sprite and how tightly the stars overlap: 1 to 3 use
        // sprite 0 with no spacing, 4 uses sprite 1 with -10, 5 uses sprite 2 with -14, and 6 uses
        // sprite 3 with -16. Other values keep sprite 0 and leave the spacing unchanged.
        switch (heroUsed.levelPromote) {
            case 1:
            case 2:
            case 3:
                starSprite = 0;
                Victorylayout.spacing = new Vector2(0f, 0f);
                break;
            case 4:
                starSprite = 1;
                Victorylayout.spacing = new Vector2(0f, -10f);
                break;
            case 5:
                starSprite = 2;
                Victorylayout.spacing = new Vector2(0f, -14f);
                break;
            case 6:
                starSprite = 3;
                Victorylayout.spacing = new Vector2(0f, -16f);
                break;
        }

        // Shows the first levelPromote stars; for example, promotion 5 shows stars 0 to 4 and
        // hides the rest.
        for (int i = 0; i < VictoryListStar.Length; i++) {
            VictoryListStar[i].sprite = ListStarSprire[starSprite];
            if (i < heroUsed.levelPromote) {
                VictoryListStar[i].gameObject.SetActive(true);
            }
            else {
                VictoryListStar[i].gameObject.SetActive(false);
            }
        }

        VictoryHeroIcon.sprite =
            DataManager.Instance.OnGetHeroIcon(GamePlayController.Instance.CurrentHero.heroUsingModel.type);
        // With recorded experience segments the bar is animated; without any, it is drawn full as
        // requiredExp over requiredExp.
        if (listRunningProcess.Count > 0) {
            StartCoroutine(ShowLevelHeroProcess());
        }
        else {
            Debug.Log(DataManager.Instance.HeroUsed.requiredExp);
            VictoryCurrentHeroExpProgress.fillAmount = 1;
            txtVictoryHeroEXP.text =
                DataManager.Instance.HeroUsed.requiredExp + "/" + DataManager.Instance.HeroUsed.requiredExp;
        }
        // End Set UP UI Hero List
    }

    /// <summary>
    /// Animates each segment in turn. Experience rises by requiredExp per second and is clamped at
    /// enddExp, so a full bar takes one second; a segment going from 40 to 100 of 100 takes 0.6
    /// seconds.
    /// </summary>
    public IEnumerator ShowLevelHeroProcess() {
        for (int i = 0; i < listRunningProcess.Count; i++) {
            txtVictoryHeroLevel.text = listRunningProcess[i].level.ToString();
            string txt = "/" + listRunningProcess[i].requiredExp;
            VictoryCurrentHeroExpProgress.fillAmount = listRunningProcess[i].startExp / listRunningProcess[i].requiredExp;

            while (listRunningProcess[i].startExp < listRunningProcess[i].enddExp) {
                yield return new WaitForSeconds(0);
                listRunningProcess[i].startExp += listRunningProcess[i].requiredExp * Time.deltaTime;
                if (listRunningProcess[i].startExp > listRunningProcess[i].enddExp) {
                    listRunningProcess[i].startExp = listRunningProcess[i].enddExp;
                }

                VictoryCurrentHeroExpProgress.fillAmount = listRunningProcess[i].startExp / listRunningProcess[i].requiredExp;
                txtVictoryHeroEXP.text = ((int)listRunningProcess[i].startExp).ToString() + txt;
            }

            // A segment that ends exactly at requiredExp filled the bar, so the level-up badge
            // flashes for 0.6 seconds.
            if (listRunningProcess[i].enddExp == listRunningProcess[i].requiredExp) {
                VictoryHeroLevelUp.SetActive(true);
                DOVirtual.DelayedCall(0.6f, () => {
                    VictoryHeroLevelUp.SetActive(false);
                });
            }

            VictoryCurrentHeroExpProgress.fillAmount = listRunningProcess[i].startExp / listRunningProcess[i].requiredExp;
            txtVictoryHeroEXP.text = ((int)listRunningProcess[i].startExp).ToString() + txt;
        }
    }

    /// <summary>
    /// Linear search of the hero UI resources; it returns null when no entry has the given type.
    /// </summary>
    public Sprite GetSpriteHero(HERO_TYPE type) {
        foreach (var resource in DataManager.Instance.uiResource.ListUiHeroResources) {
            if (resource.type == type)
                return resource.HeroIcon;
        }

        return null;
    }

    /// <summary>
    /// Offers the double-reward video with the gold and experience amounts inserted into the
    /// localized text. The button is hidden immediately, so the offer appears once per victory
    /// screen whatever the answer.
    /// </summary>
    public void OnBtnVictoryVideoAdsClick() {
        string txtSystem = string.Format(Language.GetKey("VIEWVIDEOWINGAME"), GamePlayController.Instance.VideoAdsRewardGold, GamePlayController.Instance.VideoAdsRewardExp);
        ShowPopupYesNo(txtSystem,
            () => {
                HideDialogYesNo();
                AdsManager.Instance.ShowVideoAds(VideoAdsType.doubleReward);
            },
            () => {
                HideDialogYesNo();
            });
        btnVictoryVideoAds.gameObject.SetActive(false);
    }

    /// <summary>
    /// Restart first asks the backend to deduct the map's stamina cost, passed as a negative value;
    /// the scene reloads only from the UpdateStamina reply. If the map index is not below
    /// TotalLevel, nothing is sent and the guard stays set.
    /// </summary>
    public void OnBtnVictoryRestartClick() {
        if (isChangeScene == false) {
            isChangeScene = true;
            if (GameManager.Instance.CurrentSelectedMap < DataManager.Instance.TotalLevel) {
                UpdateStamina(-DataManager.Instance.ListDataMap[GameManager.Instance.CurrentSelectedMap].Stamina,
                    GameManager.Instance.CurrentSelectedMap);
            }
        }
    }

    /// <summary>
    /// The map index is advanced inside the ad callback, so it changes only when the ad finishes
    /// and the home scene is about to load.
    /// </summary>
    public void OnBtnVictoryNextClick() {
        if (isChangeScene == false) {
            isChangeScene = true;

            AdsManager.Instance.ShowFullAdmob(() => {
                GameManager.Instance.CurrentSelectedMap++;
                GameManager.Instance.IsBackFromGamePlay = true;
                StartCoroutine(FadingScene(1));
            });
        }
    }

    /// <summary>
    /// Waits for the UI asset bundle download, shows the loading overlay on top of all siblings for
    /// the current map's chapter, then loads the scene asynchronously.
    /// </summary>
    IEnumerator FadingScene(int scene = 1) {
        yield return StartCoroutine(AssetBundleController.Instance.DownloadAssetBundleUI());
        this.LoadingSceneController.OnShow(ToolsHelper.GetMapChapter(GameManager.Instance.CurrentSelectedMap));
        this.LoadingSceneController.gameObject.SetActive(true);
        this.LoadingSceneController.gameObject.transform.SetAsLastSibling();
        AsyncOperation async = SceneManager.LoadSceneAsync(scene);

        while (!async.isDone) {
            // Unity reports async progress up to 0.9 before activation, so dividing by 0.9 maps it
            // onto 0 to 1; for example, 0.45 shows as 0.5.
            float progess = Mathf.Clamp01(async.progress / 0.9f);
            this.LoadingSceneController.Progress = progess;
            yield return null;
        }
    }

    /// <summary>
    /// Same flow as OnBtnHomeClick: guard, clear camps, ad, then scene 1.
    /// </summary>
    public void OnBtnBackHome() {
        if (isChangeScene == false) {
            EnemyCamp.ClearALlCamp();

            isChangeScene = true;
            AdsManager.Instance.ShowFullAdmob(() => {
                StartCoroutine(FadingScene(1));
            });
        }
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so the panel opens either when no end screen is shown,
    /// time is running, the state is playing and the tutorial chapter is not 0, or whenever the
    /// mode is astrology.
    /// </summary>
    public void ShowPause() {
        if (!UIEndGame.activeSelf && Time.timeScale != 0 && GamePlayController.Instance.gameState == GAME_STATE.playing
            && DataManager.Instance.TutorialChap != 0||GlobalData.ModeGame==MODE_GAME.ASTROLOGY) {
            Pause.OnShow();
        }
    }

    public void HidePause() {
        Pause.OnHide();
    }

    /// <summary>
    /// int.MaxValue is above every chapter value this class compares against, so all tutorial
    /// checks treat the tutorial as finished.
    /// </summary>
    public void OnBtnSkipClick() {
        DataManager.Instance.TutorialChap = int.MaxValue;
        ShowBlinkEyes();
    }

    public void OnBtnResumePauseClick() {
        HidePause();
    }

    public void OnTogleAutoTargetValueChanged(bool value) {
        DataManager.Instance.AutoTargetSkill = value;
    }

    /// <summary>
    /// When the "close" blink finishes, the end-game UI is hidden and the loading overlay is shown.
    /// When "open" finishes, the blink is hidden and tutorial step 4 is shown.
    /// </summary>
    void BlinkEyesComplete(TrackEntry trackEntry) {
        switch (trackEntry.animation.name) {
            case "close":
                UIEndGame.SetActive(false);
                LoadingSceneController.OnShow(0);
                LoadingSceneController.TextShoW = "Loading...";
                break;
            case "open":
                BlinkEyes.gameObject.SetActive(false);
                map1Tutorial.OnShowTutorial(4);
                break;
        }
    }

    /// <summary>
    /// Subscribes the completion handler on each call, plays the closing blink on track 0 and
    /// starts device authentication with the backend.
    /// </summary>
    public void ShowBlinkEyes() {
        BlinkEyes.gameObject.SetActive(true);
        BlinkEyes.AnimationState.Complete += BlinkEyesComplete;
        BlinkEyes.AnimationState.SetAnimation(0, "close", false);
        RequestData.Instance.DeviceAuthentication();
    }

    /// <summary>
    /// Reparenting with transform.parent moves each object to the end of this canvas's children, so
    /// they end up ordered mask, home button, hand. The mask covers the HUD, the home button sits
    /// above the mask, and the hand is drawn on top.
    /// </summary>
    public void ShowHandOnBtnHome() {
        Hand.gameObject.SetActive(true);
        Hand.gameObject.transform.parent = gameObject.transform;

        PanelMask.SetActive(true);
        PanelMask.transform.SetAsLastSibling();
        PanelMask.transform.parent = gameObject.transform;

        BtnHome.transform.SetAsLastSibling();
        BtnHome.transform.parent = gameObject.transform;

        Hand.gameObject.transform.SetAsLastSibling();
        Hand.gameObject.GetComponent<RectTransform>().anchoredPosition = btnHomePos;
        // Resets z to 0 so the hand stays in the canvas plane after it has been reparented.
        Hand.gameObject.transform.position = new Vector3(Hand.gameObject.transform.position.x,
            Hand.gameObject.transform.position.y, 0);
    }

    /// <summary>
    /// Each ShowHandOn method moves the same hand to a fixed local position over its control. All
    /// but the joystick version also show the matching tutorial step.
    /// </summary>
    public void ShowHandOnJoyStick() {
        Hand.SetActive(true);
        Hand.transform.localPosition = new Vector3(-657f, -380, 0);
    }

    public void ShowHandOnBtnDash() {
        map1Tutorial.OnShowTutorial(2);
        Hand.SetActive(true);
        Hand.transform.localPosition = new Vector3(922f, -322f, 0);
    }

    public void ShowHandOnBtnSkill() {
        map1Tutorial.OnShowTutorial(3);
        Hand.SetActive(true);
        Hand.transform.localPosition = new Vector3(580f, -268f, 0);
    }

    public void ShowHandOnBtnAttack() {
        map1Tutorial.OnShowTutorial(1);
        Hand.SetActive(true);
        Hand.transform.localPosition = new Vector3(831f, -380, 0);
    }

    public void HideHand() {
        Hand.SetActive(false);
    }

    /// <summary>
    /// Each ShowBtn method moves its tutorial button to a fixed on-screen anchored position.
    /// </summary>
    public void ShowBtnAtack() {
        TutorialBtnAttack.GetComponent<RectTransform>().anchoredPosition = new Vector3(-711, 90f, 0);
    }

    public void ShowBtnDash() {
        TutorialBtnDash.GetComponent<RectTransform>().anchoredPosition = new Vector3(-541, 196f, 0);
    }

    public void ShowBtnSkill() {
        TutorialBtnSkill.GetComponent<RectTransform>().anchoredPosition = new Vector3(-876, 41, 0);
    }

    /// <summary>
    /// Sends UPDATE_STAMINA to GameSparks with staminaChange. On success it stores the returned
    /// stamina, restores timeScale and loads scene 2, but only while the map at mapIndex is unlocked.
    /// </summary>
    public void UpdateStamina(int staminaChange, int mapIndex) {
        new GameSparks.Api.Requests.LogEventRequest().SetEventKey("UPDATE_STAMINA").SetEventAttribute("stamina", staminaChange).SetEventAttribute("autoIncrease", 0).Send((GameSparks.Api.Responses.LogEventResponse response) => {
            if (!response.HasErrors) {
                JSONNode results = JSONNode.Parse(response.ScriptData.JSON);

                if (DataManager.Instance.ListDataMap[mapIndex].MapStatus == MapStatus.Unlock) {
                    DataManager.Instance.PlayerData.SetPlayerStamina(results["Stamina"].AsFloat);
                    Time.timeScale = 1f;
                    LoadingSceneController.OnShow(ToolsHelper.GetMapChapter(GameManager.Instance.CurrentSelectedMap));
                    LoadingSceneController.gameObject.SetActive(true);
                    StartCoroutine(FadingScene(2));
                }
            }
            else {
                Debug.Log("Error Loading Hero Data...");
                Debug.LogError(response.Errors.JSON);
                JSONNode error = JSONNode.Parse(response.Errors.JSON);
                Debug.LogError(error["error"].Value);
                Debug.LogError(error["error"].Value);
                // A "timeout" error clears the scene guard and opens the network popup, whose button
                // leads to scene 0. NOT_ENOUGH_STAMINA clears the scene guard so the player can try
                // again, and opens the stamina popup. Any other error only logs.
                if (error["error"] != null) {
                    if (error["error"].Value == "timeout") {
                        isChangeScene = false;
                        PosUpErrorNetWork.gameObject.SetActive(true);
                    } else if (error["error"].Value == "NOT_ENOUGH_STAMINA") {
                        isChangeScene = false;
                        PotUpStamina.gameObject.SetActive(true);
                    }
                }
            }
        });
    }

    /// <summary>
    /// Clears the guard before calling OnBtnHomeClick, because that method does nothing while a
    /// scene change is already marked.
    /// </summary>
    void OnHidePostUpStamina() {
        isChangeScene = false;
        PotUpStamina.gameObject.SetActive(false);
        OnBtnHomeClick();
    }

    /// <summary>
    /// Hides the network popup and, if no scene change has started, marks one and loads scene 0.
    /// </summary>
    void NetWorkError() {
        PosUpErrorNetWork.gameObject.SetActive(false);
        if (isChangeScene == false) {
            isChangeScene = true;
            SceneManager.LoadSceneAsync(0);
        }
    }
}
