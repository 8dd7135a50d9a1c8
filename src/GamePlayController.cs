/*
 * Runs one level from setup to result. On load it builds the hero, instantiates the map, preloads
 * regular enemies into the pool and starts a repeating weather cycle. During play, other gameplay
 * code calls it to spawn pooled effects, floating texts, souls and loot. A win or defeat goes to a
 * result path for each mode: offline it queues the result in PlayerPrefs, online it sends a
 * GameSparks event and copies the reply into DataManager. The counter countLoad ties the
 * asynchronous steps together, and OnVictory waits on it before choosing the victory or level-up
 * screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Debug = UnityEngine.Debug;
using System.Linq;
using UnityEngine.SceneManagement;
using Firebase.Analytics;
using Newtonsoft.Json;
using DG.Tweening;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using SimpleJSON;

/// <summary>
/// Scene controller for one level; most members reach straight into the DataManager, GameManager,
/// SmartPool, UIGamePlayController and SmoothCamera2D instances, so those must already exist in the
/// scene.
/// </summary>
public class GamePlayController : MonoBehaviour
{

    /// <summary>
    /// Cached singleton; the getter searches the scene the first time it is read, so a read made
    /// before this component exists in the scene returns null.
    /// </summary>
    private static GamePlayController _instance;
    public static GamePlayController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GamePlayController>();
            }
            return _instance;
        }
    }
    public GameObject ExplosionEffect;
    public GameObject WoodBoxExplosionEffect;

    /// <summary>
    /// Set by InitCurrentHero; almost every method below uses it, so they assume InitCurrentHero
    /// has already run.
    /// </summary>
    [HideInInspector]
    public HeroController CurrentHero;
    [Header("In game statics")]
    private int _gold;
    /// <summary>
    /// Experience gathered this run, sent to the server as addedExp with the campaign result.
    /// </summary>
    public int exp;
    /// <summary>
    /// Progress counter for the end-of-level steps: Start resets it to 0, the local bonus step of
    /// an online win adds one, each result reply (with errors or not) adds one, and OnVictory waits
    /// until it passes 1 while on line.
    /// </summary>
    public int countLoad;
    /// <summary>
    /// Seconds spent on an astrology level; Update adds frame time only while gameState is playing,
    /// and the result compares it with the level's star time limits.
    /// </summary>
    public float AstrologyCountTime;
    /// <summary>
    /// Stars earned this run, 1 to 3 on an astrology win; sent with the campaign result and used to
    /// raise the map's stored star rating.
    /// </summary>
    public int Star;
    public GAME_STATE gameState;
    public bool DieInWatterOrAby;
    /// <summary>
    /// Set as soon as the revive offer is shown, so a second defeat in the same run goes straight
    /// to game over.
    /// </summary>
    public bool isReborn;
    /// <summary>
    /// Id of the bridge that OnRespawnCollaspedBridge restores; Start sets it to int.MaxValue so no
    /// bridge matches until something assigns a real id.
    /// </summary>
    public int currentBridgeCollapsedID;

    /// <summary>
    /// Filled once in Start from every BridgeCollapsed in the scene, after the map has been
    /// instantiated, so the map's bridges are included.
    /// </summary>
    public List<BridgeCollapsed> listBridgeCollapsed = new List<BridgeCollapsed>();
    /// <summary>
    /// Target markers spawned by OnShowTargetInRange, kept here so OnHideTargetInRange can return
    /// them to the pool.
    /// </summary>
    public List<GameObject> listTargetIcon = new List<GameObject>();
    /// <summary>
    /// The single action indicator shown over the hero; null means none is showing.
    /// </summary>
    private GameObject CurrentShowingObject;
    public int gold
    {
        get { return _gold; }
        // The setter refreshes the gold text on every assignment, including the reset in Start and
        // each AddGold, so UIGamePlayController must be present whenever gold changes.
        set
        {
            _gold = value;
            UIGamePlayController.Instance.UpdateGoldTxt();

        }
    }
    public Vector3 reSpawnPos = new Vector3();

    /// <summary>
    /// list item rơi khi thắng
    /// </summary>
    public List<ItemIngame> ListBonus = new List<ItemIngame>();
    /// <summary>
    /// trạng thái hiển thị pop-up add atribute
    /// </summary>
    private bool showLevelUp;

    /// <summary>
    /// Unlock names taken from the server's UnlockShow array when a result raises the player's
    /// level, handed to the level-up screen.
    /// </summary>
    public List<string> ListUnlockLevelUp = new List<string>();
    #region add atribute
    /// <summary>
    /// Stamina and max stamina before and after the server result, captured in the result callbacks
    /// and passed to the level-up screen so it can show the change.
    /// </summary>
    private float PreCurrentSatamina;
    private float NextCurrentSatamina;
    private float PremaxStamina;
    private float NextmaxStamina;
    #endregion

    #region video ads
    /// <summary>
    /// Rewards offered for a video ad after an online campaign result: gold is at least 50 and exp
    /// is half the map's exp.
    /// </summary>
    public int VideoAdsRewardExp;
    public int VideoAdsRewardGold;
    #endregion
    /// <summary>
    /// Holds the pending step of the revive countdown; each step replaces it with the next delayed
    /// call, so killing it stops the countdown at whatever step it has reached.
    /// </summary>
    private DG.Tweening.Tween rebornCountdown;

    #region functions show EFfect
    /// <summary>
    /// Waits t seconds, shows the weather for the current chapter or astrology level, then starts
    /// itself again with a new delay of 40 to 59 seconds (the integer Range excludes 60), so
    /// weather keeps recurring for the life of this component. Inside a dungeon, or in the
    /// tutorial, only the rescheduling happens.
    /// </summary>
    public IEnumerator ShowEffectWeather(float t)
    {
        yield return new WaitForSeconds(t);
        if (!TeleportScript.inDungeon)
        {
            switch (GlobalData.ModeGame)
            {
                case MODE_GAME.CAMPAIGN:
                    {
                        if (DataManager.Instance.TutorialChap != 0)
                        {
                            // Chapter 1 gives rain, 2 a snowstorm and 3 a sandstorm; any other
                            // chapter shows nothing.
                            switch (DataManager.Instance.ListDataMap[GameManager.Instance.CurrentSelectedMap].Chapter)
                            {
                                case 1:
                                    {
                                        ShowEffectWeatherRain();
                                    }
                                    break;
                                case 2:
                                    {
                                        ShowEffectWeatherSnowStorm();
                                    }
                                    break;
                                case 3:
                                    {
                                        ShowEffectWeatherSandStorm();
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case MODE_GAME.ASTROLOGY:
                    {
                        // Astrology uses the same mapping, keyed by the level id instead of the
                        // chapter.
                        switch (GlobalData.IDLevelAstrology)
                        {
                            case 1:
                                {
                                    ShowEffectWeatherRain();
                                }
                                break;
                            case 2:
                                {
                                    ShowEffectWeatherSnowStorm();
                                }
                                break;
                            case 3:
                                {
                                    ShowEffectWeatherSandStorm();
                                }
                                break;
                        }
                    }
                    break;
            }

        }
        StartCoroutine(ShowEffectWeather(UnityEngine.Random.Range(40, 60)));
    }
    /// <summary>
    /// Spawns the effect under the main camera at local z 10 so it follows the view, and names it
    /// so HideWeatherEffect can find it. A looping wind sound is parented to the effect, so
    /// destroying the effect also removes the sound.
    /// </summary>
    public void ShowEffectWeatherSnowStorm()
    {
        GameObject effect = SmartPool.Instance.Spawn(DataManager.Instance.GamePlayResource.PrefabEffectWeatherSnowStorm, Vector3.zero, Quaternion.identity);
        effect.name = "WeatherEffect";
        effect.transform.SetParent(SmoothCamera2D.instance.mainCamera.transform);
        effect.transform.localPosition = new Vector3(0, 0, 10);
        effect.transform.localScale = Vector3.one;
        SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_wind"), true).gameObject.transform.SetParent(effect.transform);
    }
    /// <summary>
    /// Same setup as the snowstorm, but without a sound.
    /// </summary>
    public void ShowEffectWeatherSandStorm()
    {
        GameObject effect = SmartPool.Instance.Spawn(DataManager.Instance.GamePlayResource.PrefabEffectWeatherSandStorm, Vector3.zero, Quaternion.identity);
        effect.name = "WeatherEffect";
        effect.transform.SetParent(SmoothCamera2D.instance.mainCamera.transform);
        effect.transform.localPosition = new Vector3(0, 0, 10);
        effect.transform.localScale = Vector3.one;
       
    }
    /// <summary>
    /// Same setup, with a looping rain sound attached under the effect.
    /// </summary>
    public void ShowEffectWeatherRain()
    {
        GameObject effect = SmartPool.Instance.Spawn(DataManager.Instance.GamePlayResource.PrefabEffectWeatherRain, Vector3.zero, Quaternion.identity);
        effect.transform.SetParent(SmoothCamera2D.instance.mainCamera.transform);
        effect.name = "WeatherEffect";
        effect.transform.localPosition = new Vector3(0, 0, 10);
        effect.transform.localScale = Vector3.one;
        SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_rain"), true).gameObject.transform.SetParent(effect.transform);
    }
    /// <summary>
    /// Looks the weather effect up by the name the spawn methods give it and destroys the one
    /// found, along with any sound parented to it; if none is active it does nothing.
    /// </summary>
    public void HideWeatherEffect()
    {
        GameObject WeatherObj = GameObject.Find("WeatherEffect");
        if (WeatherObj != null)
        {
            Destroy(WeatherObj);
        }
    }
    /// <summary>
    /// The helpers below take a prefab from GamePlayResource, spawn it through SmartPool at the
    /// given position and rotation, and return the instance so the caller can place or despawn it.
    /// </summary>
    public GameObject ShowEffectFireFlies(Vector3 position, Quaternion quaternion)
    {
        return SmartPool.Instance.Spawn(DataManager.Instance.GamePlayResource.PrefabEffectFireFlies, position, quaternion);
    }
    public GameObject ShowEffectCollectMP(Vector3 position, Quaternion quaternion)
    {
        return SmartPool.Instance.Spawn(DataManager.Instance.GamePlayResource.PrefabEffectCollectMp, position, quaternion);
    }
    public GameObject ShowEffectCollectHP(Vector3 position, Quaternion quaternion)
    {
        return SmartPool.Instance.Spawn(DataManager.Instance.GamePlayResource.PrefabEffectCollectHp, position, quaternion);
    }
    public GameObject ShowEffectCollectItem(Vector3 position, Quaternion quaternion)
    {
        return SmartPool.Instance.Spawn(DataManager.Instance.GamePlayResource.PrefabEffectCollectItem, position, quaternion);
    }
    public GameObject ShowEffectCollectCoin(Vector3 position, Quaternion quaternion)
    {
        return SmartPool.Instance.Spawn(DataManager.Instance.GamePlayResource.PrefabEffectCollectCoin, position, quaternion);
    }

    public GameObject ShowEffectGateVictory(Vector3 position, Quaternion quaternion)
    {
        return SmartPool.Instance.Spawn(DataManager.Instance.GamePlayResource.PrefabVictoryGate, position, quaternion);
    }

    public GameObject ShowEffectWrapOn(Vector3 position, Quaternion quaternion)
    {
        return SmartPool.Instance.Spawn(DataManager.Instance.GamePlayResource.PrefabWrapGate, position, quaternion);
    }

    /// <summary>
    /// Replaces whatever rotation was passed with a fixed 30 degree tilt around X.
    /// </summary>
    public GameObject ShowEffectIncomeEnemy(Vector3 position, Quaternion quaternion)
    {
        GameObject effect = SmartPool.Instance.Spawn(DataManager.Instance.GamePlayResource.PrefabEffectIncomeEnemy, position, quaternion);
        effect.transform.rotation = Quaternion.Euler(new Vector3(-30, 0, 0));

        return effect;
    }
    public GameObject ShowEffectOutcomeHero(Vector3 position, Quaternion quaternion)
    {
        return SmartPool.Instance.Spawn(DataManager.Instance.GamePlayResource.PrefabEffectOutcomeHero, position, quaternion);
    }
    /// <summary>
    /// Plays the start-gate sound, then spawns the entry effect from GamePlayResource. When that
    /// prefab is unset it loads it from the hero bundle instead. Either way the rotation is forced
    /// to a 50 degree tilt around X.
    /// </summary>
    public GameObject ShowEffectIncomeHero(Vector3 position, Quaternion quaternion)
    {
        SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_StartGate"), 1f);
        GameObject effect;
        if (DataManager.Instance.GamePlayResource.PrefabEffectIncomeHero != null)
            effect = SmartPool.Instance.Spawn(DataManager.Instance.GamePlayResource.PrefabEffectIncomeHero, position, quaternion);
        else
            effect = SmartPool.Instance.Spawn(AssetBundleController.Instance.LoadGameObjectFromHero("income_hero"), position, quaternion);

        effect.transform.rotation = Quaternion.Euler(new Vector3(-50, 0, 0));
        return effect;
    }
    /// <summary>
    /// Show spine của hero khi  cho phép thực hiện hành động
    /// </summary>
    /// <returns></returns>
    public GameObject ShowEffectActionObject()
    {
        // Only one indicator exists at a time, and later calls return the existing one. A new one
        // is parented to the hero at its origin, loops its "on" animation and switches the attack
        // button to image 1.
        if (CurrentShowingObject == null)
        {
            CurrentShowingObject = SmartPool.Instance.Spawn(DataManager.Instance.GamePlayResource.PrefabActionObject, Vector3.zero, Quaternion.identity);
            CurrentShowingObject.transform.SetParent(CurrentHero.transform);
            CurrentShowingObject.transform.localPosition = Vector3.zero;
            CurrentShowingObject.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "on", true);
            UIGamePlayController.Instance.ChangeImageBtnAttack(1);
        }

        return CurrentShowingObject;
    }
    /// <summary>
    /// bỏ spine khi hành động đã thực hiện 
    /// </summary>
    public void HideEffectActionObject()
    {
        // Returns the indicator to the pool and puts the attack button back to image 0; with
        // nothing showing it does nothing.
        if (CurrentShowingObject != null)
        {
            SmartPool.Instance.Despawn(CurrentShowingObject);
            CurrentShowingObject = null;
            UIGamePlayController.Instance.ChangeImageBtnAttack(0);
        }

    }
    /// <summary>
    /// hiện spine khi đổi nhân vật thành công
    /// </summary>
    /// <param name="position"></param>
    /// <param name="quaternion"></param>
    /// <returns></returns>
    public GameObject ShowEffectSwitchHero(Vector3 position, Quaternion quaternion)
    {
        return SmartPool.Instance.Spawn(DataManager.Instance.GamePlayResource.PrefabEffectSwitchHero, position, quaternion);
    }
    /// <summary>
    /// hiện hiệu ứng khi enemy bị stun
    /// </summary>
    /// <param name="position"></param>
    /// <param name="quaternion"></param>
    /// <returns></returns>
    public GameObject ShowEffectEnemyStun(Vector3 position, Quaternion quaternion)
    {
        return SmartPool.Instance.Spawn(DataManager.Instance.GamePlayResource.PrefabEffectEnemyStun, position, quaternion);
    }

    /// <summary>
    /// hiện hiệu ứng khi enemy bị đóng băng
    /// </summary>
    /// <param name="position"></param>
    /// <param name="quaternion"></param>
    /// <returns></returns>
    public GameObject ShowEffectEnemyStunFrozen(Vector3 position, Quaternion quaternion)
    {
        return SmartPool.Instance.Spawn(DataManager.Instance.GamePlayResource.EffectEnemyStunFrozen, position, quaternion);
    }
    /// <summary>
    /// hiện hiệu ứng khi nhân vật dash
    /// </summary>
    /// <param name="position"></param>
    /// <param name="quaternion"></param>
    public void ShowEffectDashStart(Vector3 position, Quaternion quaternion)
    {
        SmartPool.Instance.Spawn(DataManager.Instance.GamePlayResource.PrefabEffectDashStart, position, quaternion);
    }
    /// <summary>
    /// hiện hiệu ứng khi nhân vật kết thúc dash
    /// </summary>
    /// <param name="position"></param>
    /// <param name="quaternion"></param>
    public void ShowEffectDashEnd(Vector3 position, Quaternion quaternion)
    {
        SmartPool.Instance.Spawn(DataManager.Instance.GamePlayResource.PrefabEffectDashEnd, position, quaternion);
    }
    /// <summary>
    /// hiện hiệu ứng khi nhân vật bị rớt/ bị pha do tykubi kéo xuống nước
    /// </summary>
    /// <param name="position"></param>
    public void ShowDropInWaterEffect(Vector3 position)
    {
        SmartPool.Instance.Spawn(DataManager.Instance.GamePlayResource.PrefabEffectDropInWater, position, new Quaternion());
    }

    /// <summary>
    /// Hiện effect text khi mất máu bởi lượng sát thương chí mạng
    /// </summary>
    public void ShowCritLostHp(float hp, Transform target, Color txtColor)
    {
        // Shows the damage as "Crit " followed by the value truncated to an int, so 57.8 shows as
        // "Crit 57", always in red.
        GameObject prefabLostHp = SmartPool.Instance.Spawn(DataManager.Instance.GamePlayResource.HpLost, target.position, Quaternion.identity);
        prefabLostHp.GetComponent<LostHpDisplay>().SetUpdate("Crit " + (int)hp, target, Color.red);
    }
    /// <summary>
    /// Hiện effect text khi mất máu
    /// </summary>
    public void ShowLostHp(float hp, Transform target, Color txtColor)
    {
        GameObject prefabLostHp = SmartPool.Instance.Spawn(DataManager.Instance.GamePlayResource.HpLost, target.position, Quaternion.identity);
        // The damage is truncated to an int, so 12.9 shows as 12.
        prefabLostHp.GetComponent<LostHpDisplay>().SetUpdate((int)hp, target, txtColor);
    }
    /// <summary>
    /// Hiện effect text 
    /// </summary>
    public void ShowTextExp(int exp, Transform target)
    {
        GameObject prefabLostHp = SmartPool.Instance.Spawn(DataManager.Instance.GamePlayResource.HpLost, target.position, Quaternion.identity);
        // Shows "+N EXP" in light blue above the target.
        prefabLostHp.GetComponent<LostHpDisplay>().SetUpdate("+" + exp.ToString() + " EXP", target, new Color(0.15f, 0.66f, 0.92f));
    }
    /// <summary>
    /// Hiện effect text khi miss.
    /// </summary>
    public void ShowTextMiss(Transform target)
    {
        GameObject prefabLostHp = SmartPool.Instance.Spawn(DataManager.Instance.GamePlayResource.HpLost, target.position, Quaternion.identity);
        prefabLostHp.GetComponent<LostHpDisplay>().SetUpdate("miss", target, Color.yellow);
    }
    #endregion

    /// <summary>
    /// Sets the play state first. Outside the tutorial (TutorialChap not 0) it builds the hero
    /// here, so the hero exists before Start calls LoadHero; in the tutorial no hero is built here.
    /// </summary>
    private void Awake()
    {
        gameState = GAME_STATE.playing;
        if (DataManager.Instance.TutorialChap != 0)
        {
            InitCurrentHero();
        }
    }
    public void InitCurrentHero()
    {
        // Instantiates the hero prefab at the origin, loading tutorial data in the tutorial and
        // the selected hero model otherwise. The hero stays inactive until LoadHero's delayed call
        // turns it on. In the tutorial LoadHero starts right here, because Start skips it.
        GameObject heroObject = Instantiate(DataManager.Instance.CurrentHero, Vector3.zero, Quaternion.identity);
        if (DataManager.Instance.TutorialChap == 0)
        {
            heroObject.GetComponent<HeroController>().OnSetHeroUsingModel(DataManager.Instance.OnGetDataTutorial());
        }
        else
        {
            heroObject.GetComponent<HeroController>().OnSetHeroUsingModel();
        }
        CurrentHero = heroObject.GetComponent<HeroController>();
        CurrentHero.SetUpHeroData();
        CurrentHero.gameObject.SetActive(false);
        if (DataManager.Instance.TutorialChap == 0)
            LoadHero();
    }
    void Start()
    {
        // int.MaxValue means no collapsed bridge is selected yet.
        currentBridgeCollapsedID = int.MaxValue;
        // The map is instantiated before the bridge scan below so that its bridges are found.
        LoadMap();
        if (DataManager.Instance.TutorialChap != 0)
        {
            LoadHero();
        }
        listBridgeCollapsed.AddRange(FindObjectsOfType<BridgeCollapsed>());
        ResetGameStatics();
        countLoad = 0;
        // Clears the items gathered in the previous run; the drop merging and both result paths
        // read this list.
        DataManager.Instance.itemOngames.Clear();
        RequestData.Instance.GetInGameInventoryData();
        // The first weather appears 40 to 59 seconds into the level.
        StartCoroutine(ShowEffectWeather(UnityEngine.Random.Range(40, 60)));
        AstrologyCountTime = 0;
        isReborn = false;
        DieInWatterOrAby = false;

        // For this run, immortal simply mirrors nerverDie.
        if (!DataManager.Instance.nerverDie) DataManager.Instance.immortal = false;
        else
            DataManager.Instance.immortal = true;
        //Spawn enemy
        if (DataManager.Instance.ListDataMap.Count > 0)
        {
            // Preloads four pooled instances of each enemy type listed for the selected map whose
            // name does not contain "Boss", so the first spawns do not have to instantiate during
            // a fight. Skipped entirely when no map data is loaded.
            for (int i = 0; i < DataManager.Instance.ListDataMap[GameManager.Instance.CurrentSelectedMap].typesEnemy.Count; i++)
            {
                if (!DataManager.Instance.ListDataMap[GameManager.Instance.CurrentSelectedMap].typesEnemy[i].ToString().Contains("Boss"))
                    SmartPool.Instance.Preload(DataManager.Instance.GetEnemyPrefabs(DataManager.Instance.ListDataMap[GameManager.Instance.CurrentSelectedMap].typesEnemy[i]), 4);
            }
        }
    }
    void ResetGameStatics()
    {
        gold = 0;
    }
    /// <summary>
    /// Both modes instantiate DataManager's CurrentMap at the origin; any other mode loads no map.
    /// </summary>
    void LoadMap()
    {
        switch (GlobalData.ModeGame)
        {
            case MODE_GAME.CAMPAIGN:
                Instantiate(DataManager.Instance.CurrentMap, Vector3.zero, Quaternion.identity);
                break;
            case MODE_GAME.ASTROLOGY:
                Instantiate(DataManager.Instance.CurrentMap, Vector3.zero, Quaternion.identity);
                break;
        }
    }

    /// <summary>
    /// Plays the entry effect at the origin. One second later it activates the hero there in its
    /// income animation and wires the UI controls and the camera to it. CurrentHero must already be
    /// set.
    /// </summary>
    void LoadHero()
    {
        ShowEffectIncomeHero(Vector3.zero, Quaternion.identity);
        DOVirtual.DelayedCall(1.0f, () =>
        {
            CurrentHero.gameObject.SetActive(true);
            CurrentHero.gameObject.transform.position = Vector3.zero;
            CurrentHero.OnSetHeroAnimation(HERO_STATE.income, false);
            UIGamePlayController.Instance.SetUpHeroController();
            SmoothCamera2D.instance.SetUpCamera();
        });
    }

    /// <summary>
    ///  tạo icon phía dưới enemy khi ấn skill của nhân vật
    /// <para><param name="centerPos"></param> vị trí trung tâm</para>
    /// <para><param name="range"></param> bán kính</para>
    /// </summary>
    /// <returns></returns>
    public void OnShowTargetInRange(Vector3 centerPos, float range)
    {
        // The mask is 1 shifted left by the "Enemy" layer index, so only colliders on that layer
        // are found, and a target marker is spawned at each one that has an EnemyController.
        // Markers pile up across calls until OnHideTargetInRange runs.
        Collider2D[] enemiesInRange = Physics2D.OverlapCircleAll(centerPos, range, 1 << LayerMask.NameToLayer("Enemy"));
        if (enemiesInRange.Length > 0)
        {
            foreach (Collider2D col in enemiesInRange)
            {
                {
                    if (col.GetComponent<EnemyController>() != null)
                    {
                        listTargetIcon.Add(SmartPool.Instance.Spawn(DataManager.Instance.GamePlayResource.PrefabEffectTarget, col.gameObject.transform.position, Quaternion.identity));
                    }
                }
            }
        }
    }
    /// <summary>
    ///  Ẩn các target Icon
    /// </summary>
    /// <returns></returns>
    public void OnHideTargetInRange()
    {
        // Despawns every marker, then empties the list so the next show starts fresh.
        foreach (GameObject targetIcon in listTargetIcon)
        {
            SmartPool.Instance.Despawn(targetIcon);
        }
        listTargetIcon.Clear();
    }
    /// <summary>
    ///  Hàm xử lí khi thắng cuộc
    /// </summary>
    ///  gọi hàm đồng bộ dữ liệu với server
    public IEnumerator OnVictory()
    {
        // Because of the state check, a second call does nothing, so only the first victory
        // trigger sends results.
        if (gameState != GAME_STATE.gameVictory)
        {
            UIGamePlayController.Instance.OnHideAllControllButton();
            ShowEffectOutcomeHero(CurrentHero.gameObject.transform.position, Quaternion.identity);
            EnemyCamp.ClearALlCamp();
            gameState = GAME_STATE.gameVictory;
            CurrentHero.ignoreJoystick = true;
            // The hero is hidden and joystick input is ignored before the results are sent.
            CurrentHero.gameObject.SetActive(false);
            switch (GlobalData.ModeGame)
            {
                case MODE_GAME.ASTROLOGY:
                    {
                        SendDataGameAstrologyResult(true);
                    }
                    break;
                case MODE_GAME.CAMPAIGN:
                    {
                        SendDataGameResult(true);
                    }
                    break;
            }
            // On an online win, the local bonus step and the server reply each add one to
            // countLoad, so this resumes once both are done. By then a successful reply has set
            // the level-up flag and the stamina values used below. Off line nothing is sent, so
            // there is nothing to wait for.
            yield return new WaitWhile(() => countLoad <= 1 && DataManager.Instance.IsConnected2Sever);
            RequestData.Instance.GetDetailHeroSelect(DataManager.Instance.HeroSelected.type, true);
            // showLevelUp is set only by a result reply whose level is higher than the local
            // level.
            if (!showLevelUp)
            {
                StartCoroutine(UIGamePlayController.Instance.ShowVictory());
            }
            else
            {
                StartCoroutine(UIGamePlayController.Instance.ShowLevelUp(DataManager.Instance.PlayerData.Level.get(), PreCurrentSatamina, NextCurrentSatamina, PremaxStamina, NextmaxStamina, ListUnlockLevelUp));
            }
        }
       yield return null;
    }
    /// <summary>
    /// api gửi dữ liệu map astrology
    /// </summary>
    /// <param name="isWin"> </param>
    public void SendDataGameAstrologyResult(bool isWin)
    {
        // When offline, shows the network error popup and appends the result to a JSON list stored
        // under a PlayerPrefs key, creating the list on first use; nothing is sent to the server.
        if (!DataManager.Instance.IsConnected2Sever)
        {
            UIGamePlayController.Instance.PosUpErrorNetWork.gameObject.SetActive(true);

            // save data end game offline
            var SaveDataEnd = new SaveDataEndgame();
            SaveDataEnd.isCampainGame = false;
            SaveDataEnd.Level = GlobalData.IDLevelAstrology;
            SaveDataEnd.Result = isWin ? 1 : 0;
            SaveDataEnd.Gold = gold;
            SaveDataEnd.Items = JsonConvert.SerializeObject(DataManager.Instance.itemOngames);
            SaveDataEnd.UserName = DataManager.Instance.PlayerData.PlayerName;
            if (PlayerPrefs.HasKey("PP_SAVE_DATA_END_GAME"))
            {
                List<SaveDataEndgame> savedResults = JsonConvert.DeserializeObject<List<SaveDataEndgame>>(PlayerPrefs.GetString("PP_SAVE_DATA_END_GAME"));
                savedResults.Add(SaveDataEnd);
                PlayerPrefs.SetString("PP_SAVE_DATA_END_GAME", JsonConvert.SerializeObject(savedResults));
            }
            else
            {
                List<SaveDataEndgame> savedResults = new List<SaveDataEndgame>();
                savedResults.Add(SaveDataEnd);
                PlayerPrefs.SetString("PP_SAVE_DATA_END_GAME", JsonConvert.SerializeObject(savedResults));
            }
        }
        else
        {
            // When online, starts the player data reload, works out the stars and bonus items on a
            // win, then sends the result event.
            StartCoroutine(RequestData.Instance.LoadPlayerDataAstrology(isWin));
            if (isWin)
            {
                LevelAstrologyModel model = DataManager.Instance.GetLevelAstrologyModelByID(GlobalData.IDLevelAstrology);

                // Finishing under the first time limit gives 3 stars, under the second 2, and
                // otherwise 1, each with its own bonus list. For example, with limits 60 and 120
                // and 90 seconds taken, the first check fails and the second passes, giving 2
                // stars.
                if (AstrologyCountTime < model.ListTimeBonusStar[0])
                {
                    Star = 3;
                    AddItemToListItemOnGame(model.ListBonus3S);
                }
                else if (AstrologyCountTime < model.ListTimeBonusStar[1])
                {
                    Star = 2;
                    AddItemToListItemOnGame(model.ListBonus2S);
                }
                else
                {
                    Star = 1;
                    AddItemToListItemOnGame(model.ListBonus1S);
                }
                // Counts the local bonus step for OnVictory's wait.
                countLoad++;
            }

            // Started after the bonus items are added, so the Items attribute sent includes them.
            StartCoroutine(UpdateResultAstrology(GlobalData.IDLevelAstrology, gold, isWin));
        }
    }
    /// <summary>
    /// Api gửi dữ liệu astrology
    /// </summary>
    /// <param name="isWin"> is win </param>
    IEnumerator UpdateResultAstrology(int level, long gold, bool isWin)
    {
        // Waits one frame before building the request.
        yield return null;
        SimpleJSON.JSONArray unlockShow;
        // Sends the level, gold, the gathered items as JSON, and 1 or 0 for the result; the
        // reply's player data is then copied into DataManager.
        new LogEventRequest().SetEventKey("UPDATE_RESULT_ASTROLOGY")
                .SetEventAttribute("level", level)
                .SetEventAttribute("gold", gold)
                .SetEventAttribute("Items", JsonConvert.SerializeObject(DataManager.Instance.itemOngames))
                .SetEventAttribute("result", isWin ? 1 : 0).Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        var JSONObj = SimpleJSON.JSON.Parse(response.ScriptData.JSON);

                        // A level-up counts when the server's level, rounded, is above the local
                        // level, which is read here before it is overwritten below; only then are
                        // unlocks collected.
                        if (DataManager.Instance.PlayerData.Level.get() < Mathf.RoundToInt(JSONObj["player_Data"]["Level"].AsFloat))
                        {
                            showLevelUp = true;
                            // Unlock List
                            unlockShow = JSONObj["UnlockShow"].AsArray;
                            for (int i = 0; i < unlockShow.Count; i++)
                            {
                                ListUnlockLevelUp.Add(unlockShow[i].Value);
                            }
                        }
                        // Energy is read before and after the server's stamina is applied, so the
                        // level-up screen can show the change; max stamina is handled the same way
                        // below.
                        PreCurrentSatamina = DataManager.Instance.PlayerData.Energy.get();
                        DataManager.Instance.PlayerData.Gold.set(JSONObj["player_Data"]["Gold"].AsInt);
                        DataManager.Instance.PlayerData.Energy.set(JSONObj["CurrentStamina"].AsFloat);
                        NextCurrentSatamina = DataManager.Instance.PlayerData.Energy.get();
                        DataManager.Instance.PlayerData.PlayerExp.set(Mathf.RoundToInt(JSONObj["player_Data"]["CurrentXP"].AsInt));
                        DataManager.Instance.PlayerData.MaxEXP.set(Mathf.RoundToInt(JSONObj["player_Data"]["MaxXP"].AsFloat));
                        DataManager.Instance.PlayerData.Level.set(Mathf.RoundToInt(JSONObj["player_Data"]["Level"].AsInt));
                        DataManager.Instance.PlayerData.Chance.set(JSONObj["Chance"].AsInt);

                        PremaxStamina = DataManager.Instance.PlayerData.MaxStamina;
                        DataManager.Instance.PlayerData.MaxStamina = JSONObj["MaxStamina"].AsInt;
                        NextmaxStamina = DataManager.Instance.PlayerData.MaxStamina;
                        // Counts the reply for OnVictory's wait; a reply with errors is logged
                        // and counted too, so the result screen still shows.
                        countLoad++;
                    }
                    else
                    {
                        Debug.Log(response.Errors.JSON);
                        countLoad++;
                    }

                });
    }
    /// <summary>
    /// thêm item vừa rơi vào danh sách
    /// </summary>
    /// <param name="listDrop"> danh sách drop item</param>
    public void AddItemToListItemOnGame(List<DropItem> listDrop)
    {
        // Merges drops into DataManager.itemOngames and skips gold entries. Each drop's Percent is
        // truncated to an int and used as its amount: added to an existing entry of the same item
        // type, or appended as a new entry. For example, with a potion at 2 already gathered, a
        // potion drop with Percent 3.0 leaves one potion entry at 5. An empty list changes
        // nothing.
        if (listDrop.Count > 0)
        {
            for (int i = 0; i < listDrop.Count; i++)
            {
                if (listDrop[i].ItemType != "gold")
                {
                    ItemIngame tempModel = new ItemIngame(listDrop[i].ItemType, (int)listDrop[i].Percent);
                    // int.MaxValue marks that no matching entry was found.
                    int index = int.MaxValue;
                    if (DataManager.Instance.itemOngames.Count > 0)
                    {
                        for (int j = 0; j < DataManager.Instance.itemOngames.Count; j++)
                        {
                            if (DataManager.Instance.itemOngames[j].itemType == tempModel.itemType)
                            {
                                index = j;
                                break;
                            }
                        }

                    }
                    if (index != int.MaxValue)
                    {
                        DataManager.Instance.itemOngames[index].value += tempModel.value;
                    }
                    else
                    {
                        // Appends a new ItemIngame built from tempModel's fields, not tempModel
                        // itself.
                        DataManager.Instance.itemOngames.Add(new ItemIngame(tempModel.itemType, tempModel.itemTypeUse, tempModel.shortCode, tempModel.value));
                    }
                }
            }

        }

    }
    /// <summary>
    ///  API gửi data màn campaign
    /// </summary>
    /// <param name="isWin"> win or lose/</param>
    public void SendDataGameResult(bool isWin)
    {
        // Logs the win or loss to Firebase, under an event named after the zero-based map index.
        if (isWin)
        {
            FirebaseAnalytics.LogEvent("Level_" + GameManager.Instance.CurrentSelectedMap, "win", 1);
        }
        else
        {
            FirebaseAnalytics.LogEvent("Level_" + GameManager.Instance.CurrentSelectedMap, "lose", 1);
        }
        // Offline handling matches the astrology path, but it records the one-based level (map
        // index plus one) and the stars.
        if (!DataManager.Instance.IsConnected2Sever)
        {
            UIGamePlayController.Instance.PosUpErrorNetWork.gameObject.SetActive(true);
            var SaveDataEnd = new SaveDataEndgame();
            SaveDataEnd.Level = GameManager.Instance.CurrentSelectedMap + 1;
            SaveDataEnd.Result = isWin ? 1 : 0;
            SaveDataEnd.Gold = gold;
            SaveDataEnd.Items = JsonConvert.SerializeObject(DataManager.Instance.itemOngames);
            SaveDataEnd.Star = Star;
            SaveDataEnd.UserName = DataManager.Instance.PlayerData.PlayerName;
            if (PlayerPrefs.HasKey("PP_SAVE_DATA_END_GAME"))
            {
                List<SaveDataEndgame> savedResults = JsonConvert.DeserializeObject<List<SaveDataEndgame>>(PlayerPrefs.GetString("PP_SAVE_DATA_END_GAME"));
                savedResults.Add(SaveDataEnd);
                PlayerPrefs.SetString("PP_SAVE_DATA_END_GAME", JsonConvert.SerializeObject(savedResults));
            }
            else
            {
                List<SaveDataEndgame> savedResults = new List<SaveDataEndgame>();
                savedResults.Add(SaveDataEnd);
                PlayerPrefs.SetString("PP_SAVE_DATA_END_GAME", JsonConvert.SerializeObject(savedResults));
            }
        }
        else
        {
            // add Video ads reward
            if (gold > 50)
            {
                VideoAdsRewardGold = gold;
            }
            else
            {
                VideoAdsRewardGold = 50;
            }
            VideoAdsRewardExp = (int)(DataManager.Instance.ListDataMap[GameManager.Instance.CurrentSelectedMap].exp / 2.0f);
            //end ads
            StartCoroutine(RequestData.Instance.LoadPlayerData(isWin));
            if (isWin)
            {

                // The first-clear bonus applies while the map is not yet marked as won (isWin 0);
                // after that the basic bonus applies.
                if (DataManager.Instance.ListDataMap[GameManager.Instance.CurrentSelectedMap].isWin == 0)
                {
                    AddItemToListItemOnGame(DataManager.Instance.ListDataMap[GameManager.Instance.CurrentSelectedMap].ListFirstBonusItem);
                }
                else
                {
                    AddItemToListItemOnGame(DataManager.Instance.ListDataMap[GameManager.Instance.CurrentSelectedMap].ListBonusBasicItem);
                }
                // Counts the local bonus step, as in the astrology path.
                countLoad++;
            }
            // The server uses one-based levels, hence the map index plus one.
            StartCoroutine(UpdateResultCampaign(GameManager.Instance.CurrentSelectedMap + 1, gold, isWin));
        }
    }
    /// <summary>
    /// Api gửi data
    /// </summary>
    /// <param name="isWin"> win or lose/</param>
    IEnumerator UpdateResultCampaign(int level, long gold, bool isWin)
    {
        yield return null;
        // Sends the level, gold, items, stars, result, the hero's type and the gathered exp. The
        // reply updates the progress bars, the player data, the hero in use and the next map's
        // data.
        new LogEventRequest().SetEventKey("UPDATE_RESULT_CAMPAIGN")
                .SetEventAttribute("level", level)
                .SetEventAttribute("gold", gold)
                .SetEventAttribute("Items", JsonConvert.SerializeObject(DataManager.Instance.itemOngames))
                .SetEventAttribute("stars", Star)
                .SetEventAttribute("result", isWin ? 1 : 0).SetEventAttribute("heroShortCode", DataManager.Instance.HeroUsed.type.ToString())
                .SetEventAttribute("addedExp", exp).Send((response) =>
                {
                    Debug.LogError(" Items " + JsonConvert.SerializeObject(DataManager.Instance.itemOngames));
                    if (!response.HasErrors)
                    {
                        Debug.Log(response.ScriptData.JSON);
                        var JSONObj = SimpleJSON.JSON.Parse(response.ScriptData.JSON);
                        //update running bar
                        UIGamePlayController.Instance.listRunningProcess.Clear();
                        SimpleJSON.JSONArray process = JSONObj["process"].AsArray;
                        for (int i = 0; i < process.Count; i++)
                        {
                            UIGamePlayController.Instance.listRunningProcess.Add(new RunningProcess(process[i]["startExp"].AsFloat, process[i]["level"].AsFloat, process[i]["enddExp"].AsFloat, process[i]["requiredExp"].AsFloat));
                        }
                        if (DataManager.Instance.PlayerData.Level.get() < Mathf.RoundToInt(JSONObj["player_Data"]["Level"].AsFloat))
                        {
                            showLevelUp = true;
                            // Unlock List
                            SimpleJSON.JSONArray UnlockShow = JSONObj["UnlockShow"].AsArray;
                            for (int i = 0; i < UnlockShow.Count; i++)
                            {
                                ListUnlockLevelUp.Add(UnlockShow[i].Value);
                            }
                        }
                        // Stamina before the result is always recorded, but player values and the
                        // after-values are taken from the reply only on a win.
                        PreCurrentSatamina = DataManager.Instance.PlayerData.Energy.get();
                        if (isWin)
                        {
                            DataManager.Instance.PlayerData.Gold.set(JSONObj["player_Data"]["Gold"].AsInt);
                            DataManager.Instance.PlayerData.Energy.set(JSONObj["CurrentStamina"].AsFloat);
                            NextCurrentSatamina = DataManager.Instance.PlayerData.Energy.get();
                            DataManager.Instance.PlayerData.PlayerExp.set(Mathf.RoundToInt(JSONObj["player_Data"]["CurrentXP"].AsFloat));
                            DataManager.Instance.PlayerData.MaxEXP.set(Mathf.RoundToInt(JSONObj["player_Data"]["MaxXP"].AsFloat));
                            DataManager.Instance.PlayerData.Level.set(Mathf.RoundToInt(JSONObj["player_Data"]["Level"].AsInt));

                            PremaxStamina = DataManager.Instance.PlayerData.MaxStamina;
                            DataManager.Instance.PlayerData.MaxStamina = JSONObj["MaxStamina"].AsInt;
                            NextmaxStamina = DataManager.Instance.PlayerData.MaxStamina;

                            // The map's stored star rating is only ever raised. The int Star is
                            // turned into the Star enum by parsing its digits, so 3 maps to the
                            // member whose value is 3.
                            if ((int)DataManager.Instance.ListDataMap[GameManager.Instance.CurrentSelectedMap].Star < Star)
                            {
                                DataManager.Instance.ListDataMap[GameManager.Instance.CurrentSelectedMap].Star = (Star)Enum.Parse(typeof(Star), Star.ToString());
                            }

                        }
                        // This key check and the next one look for the key text anywhere in the
                        // raw reply JSON.
                        if (response.ScriptData.JSON.Contains("detailUsingHero"))
                        {
                            var heroSelected = JSONObj["detailUsingHero"].AsObject;
                            DataManager.Instance.HeroUsed = new HeroUsingModel(heroSelected);
                        }
                        // if win and lose request file map
                        if (response.ScriptData.JSON.Contains("nextLevel"))
                        {
                            // The server's next level is one-based, so subtracting one gives its
                            // index in ListDataMap; the entry just before it is marked as won
                            // further down.
                            int IDNextLevel = JSONObj["nextLevel"]["level"].AsInt - 1;
                            if ((int)DataManager.Instance.ListDataMap[GameManager.Instance.CurrentSelectedMap].Star < Star)
                            {
                                DataManager.Instance.ListDataMap[GameManager.Instance.CurrentSelectedMap].Star = (Star)Enum.Parse(typeof(Star), Star.ToString());
                            }
                            DataManager.Instance.ListDataMap[IDNextLevel].exp = JSONObj["nextLevel"]["exp"].AsInt;
                            DataManager.Instance.ListDataMap[IDNextLevel].MapStatus = MapStatus.Unlock;
                            SimpleJSON.JSONArray dropItems = JSONObj["nextLevel"]["Item"].AsArray;
                            for (int j = 0; j < dropItems.Count; j++)
                            {
                                // Item strings are split on underscores. When the first part is a
                                // rarity word, the first two parts form the item name and the
                                // third is its value, so "rare_sword_10" gives ("rare_sword",
                                // "10"). Otherwise "potion_5" gives ("potion", "5").
                                var parts = dropItems[j].Value.Trim().Split('_');
                                if (parts[0] == "common" || parts[0] == "uncommon"
                                   || parts[0] == "rare" || parts[0] == "epic"
                                   || parts[0] == "legendary" || parts[0] == "divine")
                                {
                                    string itemName = "";
                                    itemName += parts[0];
                                    itemName += "_";
                                    itemName += parts[1];
                                    DataManager.Instance.ListDataMap[IDNextLevel].ListDropItem.Add(new DropItem(itemName, parts[2]));
                                }
                                else
                                    DataManager.Instance.ListDataMap[IDNextLevel].ListDropItem.Add(new DropItem(parts[0], parts[1]));
                            }
                            DataManager.Instance.ListDataMap[IDNextLevel].Stamina = JSONObj["nextLevel"]["Stamina"].AsInt;
                            DataManager.Instance.ListDataMap[IDNextLevel - 1].isWin = 1;
                            DataManager.Instance.ListDataMap[IDNextLevel].Chapter = JSONObj["nextLevel"]["Chapter"].AsInt;
                            // The next map's won flag is overwritten only when the reply carries a
                            // non-null value.
                            if (!JSONObj["nextLevel"]["isWin"].IsNull)
                                DataManager.Instance.ListDataMap[IDNextLevel].isWin = JSONObj["nextLevel"]["isWin"].AsInt;
                            SimpleJSON.JSONArray typeEnemy = JSONObj["nextLevel"]["TypeEnemy"].AsArray;
                            // Enemy types, basic bonuses and first bonuses for the next map are
                            // filled only while their lists are empty, so entries already loaded
                            // are not added a second time.
                            if (DataManager.Instance.ListDataMap[IDNextLevel].typesEnemy.Count == 0)
                            {
                                for (int j = 0; j < typeEnemy.Count; j++)
                                {
                                    DataManager.Instance.ListDataMap[IDNextLevel].typesEnemy.Add((Enemy_TYPE)Enum.Parse(typeof(Enemy_TYPE), typeEnemy[j].Value));
                                }
                            }
                            // Uses the same rarity-aware parsing as the drop items above.
                            SimpleJSON.JSONArray bonusBasic = JSONObj["nextLevel"]["BonusBasic"].AsArray;
                            if (DataManager.Instance.ListDataMap[IDNextLevel].ListBonusBasicItem.Count == 0)
                            {
                                for (int j = 0; j < bonusBasic.Count; j++)
                                {
                                    var parts = bonusBasic[j].Value.Trim().Split('_');
                                    if (parts[0] == "common" || parts[0] == "uncommon"
                                   || parts[0] == "rare" || parts[0] == "epic"
                                   || parts[0] == "legendary" || parts[0] == "divine")
                                    {
                                        string itemName = "";
                                        itemName += parts[0];
                                        itemName += "_";
                                        itemName += parts[1];
                                        DataManager.Instance.ListDataMap[IDNextLevel].ListBonusBasicItem.Add(new DropItem(itemName, parts[2]));
                                    }
                                    else
                                    {
                                        DataManager.Instance.ListDataMap[IDNextLevel].ListBonusBasicItem.Add(new DropItem(parts[0], parts[1]));
                                    }

                                }
                            }
                            SimpleJSON.JSONArray firstBonus = JSONObj["nextLevel"]["FirstBonus"].AsArray;
                            if (DataManager.Instance.ListDataMap[IDNextLevel].ListFirstBonusItem.Count == 0)
                            {
                                for (int j = 0; j < firstBonus.Count; j++)
                                {
                                    var parts = firstBonus[j].Value.Trim().Split('_');
                                    if (parts[0] == "common" || parts[0] == "uncommon"
                                   || parts[0] == "rare" || parts[0] == "epic"
                                   || parts[0] == "legendary" || parts[0] == "divine")
                                    {
                                        string itemName = "";
                                        itemName += parts[0];
                                        itemName += "_";
                                        itemName += parts[1];
                                        DataManager.Instance.ListDataMap[IDNextLevel].ListFirstBonusItem.Add(new DropItem(itemName, parts[2]));
                                    }
                                    else
                                    {
                                        DataManager.Instance.ListDataMap[IDNextLevel].ListFirstBonusItem.Add(new DropItem(parts[0], parts[1]));
                                    }
                                }
                            }
                        }

                        // Counts the reply for OnVictory's wait, once all map data has been
                        // updated.
                        countLoad++;
                    }
                    else
                    {
                        // An error reply is counted too, so the result screen still shows.
                        Debug.Log(response.Errors.JSON);
                        countLoad++;
                    }
                });
    }

    /// <summary>
    ///Hàm xử lí khi find nhân vật là 0
    /// </summary>
    public void OnDefeated()
    {
        // In astrology, sends the loss and shows game over at once. In campaign outside the
        // tutorial, offers a revive once per run while online and otherwise ends the game. In the
        // tutorial, it clears the camps and shows tutorial step 3, whose callback plays the
        // blinking-eyes effect.
        Debug.Log("DEFEATED");
        // The state is set first, which also stops the astrology timer in Update.
        gameState = GAME_STATE.gameOver;
        switch (GlobalData.ModeGame)
        {
            case MODE_GAME.ASTROLOGY:
                {
                    SendDataGameAstrologyResult(false);
                    StartCoroutine(UIGamePlayController.Instance.ShowGameOver());
                }
                break;
            case MODE_GAME.CAMPAIGN:
                {
                    if (DataManager.Instance.TutorialChap != 0)
                    {
                        //show ad
                        if (!isReborn && DataManager.Instance.IsConnected2Sever)
                        {
                            ShowPopUpReborn();
                        }
                        else
                        {
                            SetGameOver();
                        }
                    }
                    else
                    {
                        if (DataManager.Instance.TutorialChap == 0)
                        {
                            EnemyCamp.ClearALlCamp();
                            UIGamePlayController.Instance.map1Tutorial.OnShowTutorial(3);
                            UIGamePlayController.Instance.map1Tutorial.callback = () =>
                            {
                                UIGamePlayController.Instance.ShowBlinkEyes();
                            };
                        }
                    }
                }
                break;
        }
    }
    /// <summary>
    /// stop routine reborn
    /// </summary>
    public void StopCoroutineShowPopUpReborn()
    {
        // Kills the pending countdown step, so the automatic game over never fires.
        rebornCountdown.Kill();
    }
    /// <summary>
    /// show popup reborn
    /// </summary>
    void ShowPopUpReborn()
    {
        // Marked before anything else, so a later defeat skips the offer.
        isReborn = true;
        // The first callback spends 10 gems through UpdateDiamond; when that completes, it hides
        // the dialog, stops the countdown and revives the hero. The second callback stops the
        // countdown, hides the dialog and plays a revive video ad.
        UIGamePlayController.Instance.ShowPopupReborn(Language.GetKey("DEAD_COMEBACK"), () =>
        {
            RequestData.Instance.UpdateDiamond(-10, () =>
            {
                UIGamePlayController.Instance.HideDialogReBorn();
                StopCoroutineShowPopUpReborn();
                OnReborn();
            });
        }, () =>
        {
            StopCoroutineShowPopUpReborn();
            UIGamePlayController.Instance.HideDialogReBorn();
            AdsManager.Instance.ShowVideoAds(VideoAdsType.reborn);
        });
        // Counts down from 5. The text shows 4 after 1 second, then steps down every 1.1 seconds,
        // and 1.1 seconds after "1" the dialog closes and the loss is sent, about 5.4 seconds in
        // all. The true argument makes each delay ignore the time scale, so the countdown runs
        // even while the game is paused.
        UIGamePlayController.Instance.TxtDialogRebornCountTime.text = "5";
        rebornCountdown = DOVirtual.DelayedCall(1.0f, () =>
        {
            UIGamePlayController.Instance.TxtDialogRebornCountTime.text = "4";
            rebornCountdown = DOVirtual.DelayedCall(1.1f, () =>
            {
                UIGamePlayController.Instance.TxtDialogRebornCountTime.text = "3";
                rebornCountdown = DOVirtual.DelayedCall(1.1f, () =>
                {
                    UIGamePlayController.Instance.TxtDialogRebornCountTime.text = "2";
                    rebornCountdown = DOVirtual.DelayedCall(1.1f, () =>
                    {
                        UIGamePlayController.Instance.TxtDialogRebornCountTime.text = "1";
                        rebornCountdown = DOVirtual.DelayedCall(1.1f, () =>
                        {
                            UIGamePlayController.Instance.HideDialogReBorn();
                            SetGameOver();
                        },true);
                    },true);
                },true);
            },true);
        },true);
    }
    /// <summary>
    /// Hàm gọi thực thi thua game
    /// </summary>
    public void SetGameOver()
    {
        // Clears the enemy camps, sends the campaign loss and shows the game over screen.
        EnemyCamp.ClearALlCamp();
        SendDataGameResult(false);
        StartCoroutine(UIGamePlayController.Instance.ShowGameOver());

    }
    /// <summary>
    ///  Hàm hồi sinh nhân vật
    /// </summary>
    public void OnReborn()
    {
        // Setting the state back to playing resumes the astrology timer and lets a later victory
        // or defeat run again.
        gameState = GAME_STATE.playing;
        CurrentHero.gameObject.SetActive(true);
        CurrentHero.OnReBorn();
    }


    IEnumerator GetBonusFinish(int level)
    {
        // Waits 0.2 seconds of scaled time before sending.
        yield return new WaitForSeconds(0.2f);
        // Asks for the level's completion bonus. ListBonus is rebuilt from BonusBasic when the
        // reply contains that key, otherwise from FirstBonus. Each entry is "type_count", so
        // "potion_3" becomes type potion with count 3; int.Parse throws if the count is not a
        // number.
        new LogEventRequest().SetEventKey("UPDATE_BONUS_COMPLETE")
                .SetEventAttribute("level", level).Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        var JSONObj = SimpleJSON.JSON.Parse(response.ScriptData.JSON);
                        ListBonus.Clear();
                        if (response.ScriptData.JSON.Contains("BonusBasic"))
                        {
                            SimpleJSON.JSONArray BonusBasic = JSONObj["BonusBasic"].AsArray;
                            for (int j = 0; j < BonusBasic.Count; j++)
                            {
                                var parts = BonusBasic[j].Value.Trim().Split('_');
                                ListBonus.Add(new ItemIngame(parts[0], int.Parse(parts[1])));
                            }
                        }
                        else if (response.ScriptData.JSON.Contains("FirstBonus"))
                        {
                            SimpleJSON.JSONArray FirstBonus = JSONObj["FirstBonus"].AsArray;
                            for (int j = 0; j < FirstBonus.Count; j++)
                            {
                                var parts = FirstBonus[j].Value.Trim().Split('_');
                                ListBonus.Add(new ItemIngame(parts[0], int.Parse(parts[1])));
                            }
                        }
                        countLoad++;
                    }
                    else
                    {
                        Debug.LogError(response.Errors.JSON);
                    }
                });
    }
    /// <summary>
    /// Hàm xử lý khi nhân vật chết
    /// </summary>
    public void OnCurrentHeroDie()
    {
        // Hides the hero before handling the defeat; the abyss variant below leaves the hero
        // active.
        CurrentHero.gameObject.SetActive(false);
        OnDefeated();
    }
    /// <summary>
    ///Hàm xử lý khi nhân vật rơi xuống vực 
    /// </summary>
    public void OnCurrentHeroDieInAbyss()
    {
        OnDefeated();
    }
    /// <summary>
    ///  Hàm hỗi sinh những cây cầu bị collapsed
    /// </summary>
    public void OnRespawnCollaspedBridge()
    {
        // Re-enables every bridge whose id matches currentBridgeCollapsedID, stopping its running
        // coroutines first.
        foreach (BridgeCollapsed bridge in listBridgeCollapsed)
        {
            if (bridge.BridgeId == currentBridgeCollapsedID)
            {
                bridge.StopAllCoroutines();
                bridge.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    ///  Hàm rung cam khi có sức mạnh tiêu diệt tất cả kẻ thù
    /// </summary>
    public void OnShakeCmaera()
    {
        SmoothCamera2D.instance.ShakeCamera(0.5f, 0.012f);
    }
    /// <summary>
    ///Hàm xử lí spawn viên linh hồn khi enemy chết
    /// </summary>
    public void OnSpawnEnemySoul(Vector3 pos, int exp)
    {
        // The soul carries whatever exp value the caller passes.
        GameObject Soul = SmartPool.Instance.Spawn(DataManager.Instance.GamePlayResource.PrefabEnemySoul, pos, Quaternion.identity);
        Soul.GetComponent<EnemySoul>().exp = exp;
    }
    /// <summary>
    ///Hàm xử lí spawn item  khi enemy chết
    /// </summary>
    public void OnSpawnIngameItem(bool isMiniBosss, Vector3 pos)
    {
        // Mini-bosses drop an item 50 percent of the time, other enemies 15 percent.
        if (isMiniBosss)
        {
            SpawnIngameItem(50, pos);
        }
        else
        {
            SpawnIngameItem(15, pos);
        }
    }
    /// <summary>
    ///Hàm xử lí spawn item  khi enemy chết
    /// </summary>
    public void SpawnIngameItem(int dropChance, Vector3 pos)
    {
        // No items drop in the tutorial.
        if (DataManager.Instance.TutorialChap != 0)
        {
            // Range(0, 100) gives 0 to 99, so a limit of 15 drops an item on 15 of the 100
            // possible values.
            int random = UnityEngine.Random.Range(0, 100);
            int index = 0;
            if (random < dropChance)
            {
                // Picks the item by adding up Percent values until the sum exceeds a second roll.
                // With Percents 30, 50 and 20 and a roll of 45, the sum reaches 30 and then 80, so
                // the second item is chosen. If the sum never exceeds the roll, index stays 0 and
                // the first item drops.
                int itemRoll = UnityEngine.Random.Range(0, 100);
                float percentSum = 0;
                switch (GlobalData.ModeGame)
                {
                    case MODE_GAME.CAMPAIGN:
                        {
                            for (int i = 0; i < DataManager.Instance.ListDataMap[GameManager.Instance.CurrentSelectedMap].ListDropItem.Count; i++)
                            {
                                percentSum += DataManager.Instance.ListDataMap[GameManager.Instance.CurrentSelectedMap].ListDropItem[i].Percent;

                                if (percentSum > itemRoll)
                                {
                                    index = i;
                                    break;
                                }
                            }
                            SpawnItem(DataManager.Instance.ListDataMap[GameManager.Instance.CurrentSelectedMap].ListDropItem[index].ItemType, pos);
                        }
                        break;
                    case MODE_GAME.ASTROLOGY:
                        {
                            // Astrology looks the level up by its number.
                            for (int i = 0; i < DataManager.Instance.GetLevelAstrologyModelByID(GlobalData.IDLevelAstrology).ListItem.Count; i++)
                            {
                                percentSum += DataManager.Instance.GetLevelAstrologyModelByID(GlobalData.IDLevelAstrology).ListItem[i].Percent;

                                if (percentSum > itemRoll)
                                {
                                    index = i;
                                    break;
                                }
                            }
                            SpawnItem(DataManager.Instance.GetLevelAstrologyModelByID(GlobalData.IDLevelAstrology).ListItem[index].ItemType, pos);
                        }
                        break;
                }
            }
        }
    }
    /// <summary>
    /// hỗi sinh item ingame 
    /// </summary>
    /// <param name="type">ltoại item</param>
    /// <param name="pos"> vị trí</param>
    public void SpawnItem(string type, Vector3 pos)
    {
        // Spawns a pooled item and passes it the type string to set itself up.
        GameObject item = SmartPool.Instance.Spawn(DataManager.Instance.GamePlayResource.InGameItem, pos, Quaternion.identity);
        item.GetComponent<Item>().SetUpdata(type);
    }
    /// <summary>
    /// Keyboard shortcuts call hero and camera actions: A attacks, T knocks back, P toggles
    /// auto-targeting of skills, M shakes the camera, Z zooms out and N dashes.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.A))
        {
            CurrentHero.OnAttack();
        }
        if (Input.GetKeyUp(KeyCode.T))
        {
            CurrentHero.OnKnockBack();
        }
        if (Input.GetKeyUp(KeyCode.P))
        {
            DataManager.Instance.AutoTargetSkill = !DataManager.Instance.AutoTargetSkill;
        }
        if (Input.GetKeyUp(KeyCode.M))
        {
            OnShakeCmaera();
        }
        if (Input.GetKeyUp(KeyCode.Z))
        {
            SmoothCamera2D.instance.ZoomOutCamera();
        }
        if (Input.GetKeyUp(KeyCode.N))
        {
            CurrentHero.OnDash();
        }
        // The astrology timer advances only while playing, so it stops on victory or defeat and
        // resumes after a revive.
        if (GlobalData.ModeGame == MODE_GAME.ASTROLOGY)
        {
            if (gameState == GAME_STATE.playing)
            {
                AstrologyCountTime += Time.deltaTime;
            }
        }
    }
    /// <summary>
    /// Goes through the gold property so the UI refreshes.
    /// </summary>
    public void AddGold(int value)
    {
        gold += value;
    }
}
