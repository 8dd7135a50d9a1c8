/*
 * Keeps one persistent data hub across scenes: it holds data assets loaded from bundles, lists of
 * heroes, maps, items and inventory, and the PlayerDataModel that most getters and adders read and
 * write. Audio, review, tutorial and auto-target settings are stored directly in PlayerPrefs
 * behind properties that write a default on first read. A GameSparks availability callback tracks
 * the connection and alerts whichever UI screen exists when it drops, while a coroutine chain
 * periodically asks the server to raise stamina.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;
using UnityEngine.Events;
using GameSparks.Core;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;

using Newtonsoft.Json;
using SimpleJSON;

public class DataManager : MonoBehaviour
{
    #region VAR

    private static DataManager _instance;
    [SerializeField] public bool isDevelopBuild;
    [SerializeField] public bool immortal;

    [SerializeField] public bool nerverDie;
    public static DataManager Instance
    {
        get
        {
            return _instance;
        }
    }

    #endregion

    #region VARIABLE
    [SerializeField]
    public DataBossDefault dataBossDefault;
    [SerializeField]
    public DataEnemyDefault dataEnemyDefault;
    [SerializeField]
    public DataPlayer dataPlayer;
    [SerializeField]
    public DataTutorial dataTutorial;
    [SerializeField]
    public UIResource uiResource;

    [SerializeField]
    public DataGameConfig dataGameConfig;

    [SerializeField]
    public GamePlayResource GamePlayResource;

    [SerializeField]
    public GameObject CurrentMap;

    [SerializeField]
    public GameObject CurrentHero;
    #endregion

    #region FUNCTION

    void Awake()
    {
        // Assumed connected until GameSparks reports otherwise through OnGameSparksConnected.
        IsConnected2Sever = true;
        // When no instance is registered yet, one is found in the scene and this GameObject is
        // kept across scene loads; otherwise this GameObject is destroyed.
        if (_instance == null)
        {
            _instance = FindObjectOfType<DataManager>();
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
        // GetFloat and GetInt return 0 for missing keys, so on a fresh install both volumes start
        // at 0 and nothing is muted until the property getters write their defaults.
        _BGMValue = PlayerPrefs.GetFloat("PP_BGM_VALUE");
        _SFXValue = PlayerPrefs.GetFloat("PP_SFX_VALUE");
        _SFXMute = PlayerPrefs.GetInt("PP_SFX_MUTE") == 1 ? true : false;
        _BGMMute = PlayerPrefs.GetInt("PP_BGM_MUTE") == 1 ? true : false;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void Start()
    {
        // The handler receives the availability flag from GameSparks.
        GS.GameSparksAvailable += OnGameSparksConnected;
    }
    
    public string StoreLink= string.Empty;
    /// <summary>
    /// Records the new connection state; on a disconnect, each screen singleton that currently
    /// exists shows its own error, and the main menu reloads scene 0 once its dialog is confirmed.
    /// </summary>
    void OnGameSparksConnected(bool _isConnected)
    {
        IsConnected2Sever = _isConnected;
        if(!_isConnected)
        {
            if(UILogin.Instance != null)
            {
                UILogin.Instance.ShowNetworkError(UILogin.Instance.OnBtnNetworkErrorOkClick, true, "DISCONNECT");
            }

            if (UIGamePlayController.Instance != null)
            {
                UIGamePlayController.Instance.PosUpErrorNetWork.gameObject.SetActive(true);
            }

            if(UIMainMenu.Instance != null)
            {
                UIMainMenu.Instance.ShowDialogOk(Language.GetKey("DISCONNECT"), delegate
                {
                    SceneManager.LoadSceneAsync(0);
                });
            }
        }
}

    public void LoadAsset()
    {
        // GamePlayResource doubles as a loaded flag: the four bundle loads happen only while it is
        // null, so repeated calls do nothing after a successful load.
        if(GamePlayResource == null)
        {
            dataBossDefault = AssetBundleController.Instance.LoadDataBossDefault();
            dataEnemyDefault = AssetBundleController.Instance.LoadDataEnemyDefault();
            dataGameConfig = AssetBundleController.Instance.LoadDataGameConfig();
            GamePlayResource = AssetBundleController.Instance.LoadDataGamePlayResource();
        }
    }
    public Sprite GetPlayerAvatar()
    {
        // Builds the sprite name from the avatar type plus the _on suffix and searches the avatar
        // sprites in the dataPlayer asset.
        string avatartName = PlayerData.avataType + "_on";
        return GetAvatar(avatartName);
    }
    /// <summary>
    /// Linear search by exact sprite name; returns null when nothing matches.
    /// </summary>
    public Sprite GetAvatar(string avatar)
    {
        foreach (Sprite item in dataPlayer.PlayerData.avataPlayers)
        {
            if (item.name == avatar)
            {
                return item;
            }
        }
        return null;
    }
    public string GetPlayerName()
    {
        return PlayerData.PlayerName;
    }

    public void UpdatePlayerName(string Name)
    {
        PlayerData.PlayerName = Name;
    }

    public void SetPlayerName(string value)
    {
        PlayerData.PlayerName = value;
    }

    /// <summary>
    /// ExpEachLevel holds the exp needed for each level; the loop builds running totals until one
    /// exceeds the total exp, then returns progress within that level. With costs 100 and 200 and
    /// exp 150, the totals are 100 then 300, giving (200 - 300 + 150) / 200 = 0.25. Exp at or past
    /// the last total returns 0.
    /// </summary>
    public float GetPercentOfExp()
    {
        long exp = GetPlayerExp();
        int levelEndExp = 0;
        for (int i = 0; i < PlayerData.ExpEachLevel.Count; i++)
        {
            levelEndExp += PlayerData.ExpEachLevel[i];
            if (exp < levelEndExp)
            {
                return (float)(PlayerData.ExpEachLevel[i] - levelEndExp + exp)/ PlayerData.ExpEachLevel[i];
            }
        }
        return 0;
    }

    /// <summary>
    /// Uses the same running-total walk as GetPercentOfExp; its example gives "50/200". Past the
    /// last level the result stays an empty string.
    /// </summary>
    public string GetPlayerExpDisplay()
    {
        string result = string.Empty;
        long exp = GetPlayerExp();
        int levelEndExp = 0;
        for (int i = 0; i < PlayerData.ExpEachLevel.Count; i++)
        {
            levelEndExp += PlayerData.ExpEachLevel[i];
            if (exp < levelEndExp)
            {
                result = string.Format("{0}/{1}", PlayerData.ExpEachLevel[i] - levelEndExp + exp, PlayerData.ExpEachLevel[i]);
                break;
            }
        }
        return result;
    }
    public long GetPlayerExp()
    {
        return PlayerData.PlayerExp.get();
    }

    /// <summary>
    /// Reads the level before adding exp, so OnLevelUpPlayer fires only when GetPlayerLevel returns
    /// a different value afterwards.
    /// </summary>
    public void AddPlayerExp(int value)
    {
        int currentLevel = GetPlayerLevel();
        PlayerData.PlayerExp.add(value);
        if (currentLevel != GetPlayerLevel())
        {
            GameManager.Instance.OnLevelUpPlayer();
        }
    }


    public int GetPlayerLevel()
    {
        return PlayerData.Level.get();
    }

    public long GetPlayerGold()
    {
        return PlayerData.Gold.get();
    }

    public void AddPlayerGold(int value)
    {
        PlayerData.Gold.add(value);
    }
    public long GetPlayerDiamond()
    {
        return PlayerData.Diamond.get();
    }

    public void AddPlayerDiamond(int value)
    {
        PlayerData.Diamond.add(value);
    }

    public float GetStamina()
    {
        return PlayerData.Energy.get();
    }

    /// <summary>
    /// Returns the enum name of HeroUsed's type; HeroUsed must be assigned first.
    /// </summary>
    public string GetStringNameSelectedHero()
    {
        return HeroUsed.type.ToString();
    }

    #endregion

    #region HEROMODEL
    /// <summary>
    /// Deserializes the config_default_hero JSON string on each call, so every caller gets a new
    /// HeroUsingModel.
    /// </summary>
    public HeroUsingModel OnGetDataTutorial()
    {
        return JsonConvert.DeserializeObject<HeroUsingModel>(config_default_hero);

    }

    #endregion

    #region UI RESOURCE
    /// <summary>
    /// The item name is Avatar_ followed by the hero enum name.
    /// </summary>
    public Sprite OnGetHeroIcon(HERO_TYPE heroType)
    {
        string item = "Avatar_" + heroType.ToString();

        return AssetBundleController.Instance.LoadFromBundleItem(item);
    }
    #endregion

    #region Enemy/Boss
    #region Map stage

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so each axis offset is 0 or 1 and
    /// enemies land on one of four points, from the marker's position up to one unit up and right.
    /// </summary>
    public void IntantiateEnemyFromMapData(GameObject enemy, int enemyAmount, GameObject posIntantiate)
    {
        for (int i = 0; i < enemyAmount; i++)
        {
            Vector3 pos = new Vector3(posIntantiate.transform.position.x + Random.Range(0, 2), posIntantiate.transform.position.y + Random.Range(0, 2), 0);
            Instantiate(enemy, pos, Quaternion.identity);
        }
    }
    #endregion
    #region Rank mode
    public bool isConnectingServer;
    public int TotalLevel;
    public List<GameObject> Enemy = new List<GameObject>();
    /// <summary>
    /// Resolves the prefab through GetEnemyPrefabs and takes the instance from SmartPool.
    /// </summary>
    public GameObject IntantiateEnemy(Enemy_TYPE type, Vector3 Position)
    {
        return SmartPool.Instance.Spawn(GetEnemyPrefabs(type), Position, Quaternion.identity);
    }

    #endregion

    #region Get Data

    /// <summary>
    /// Uses the first list entry with a matching type and uses Level as a direct index into its
    /// parameter array; returns null when no entry has the type.
    /// </summary>
    public EnemyParameter GetDataEnmey(Enemy_TYPE type, int Level)
    { 
        for (int i = 0; i < dataEnemyDefault.EnemyList.Count; i++)
        {
            if (dataEnemyDefault.EnemyList[i].type == type)
            {
                return dataEnemyDefault.EnemyList[i].enemyParameters[Level].Clone();
            }
        }
        return null;
    }
    #endregion

    #endregion

    #region Hero Set Up    
    public List<HeroUnlockModel> ListHeroUnlockModel = new List<HeroUnlockModel>();
    public List<HeroModelData> ListHeroLockModel = new List<HeroModelData>();
    public HeroUsingModel HeroUsed;
    public HeroUsingModel HeroSelected;

    #endregion

    #region Map
    public List<DataMapModel> ListDataMap = new List<DataMapModel>();
    /// <summary>
    /// Returns the highest index whose map is unlocked, or 0 when none is; index 0 is therefore
    /// returned both for an unlocked first map and for no unlocked map.
    /// </summary>
    public int GetCurrentUnlockMap()
    {
        int currentMap = 0;
        for (int i = 0; i < ListDataMap.Count; i++)
        {
            if (ListDataMap[i].MapStatus == MapStatus.Unlock && currentMap < i)
            {
                currentMap = i;
            }
        }
        return currentMap;
    }
    #endregion


    #region Data Game Config
    public static string GetProtectedString(object data)
    {
        // Serializes to compact JSON with Formatting.None before encrypting with
        // TripleDES.Encrypt.
        return TripleDES.Encrypt( JsonConvert.SerializeObject(data, Formatting.None),string.Empty);

    }

    #endregion

    #region ask zep
    public List<ItemIngame> itemOngames = new List<ItemIngame>();

    /// <summary>
    /// bao hieu la mo iap luc bat dau oi
    /// </summary>
    public ItemIAPModel ItemIAPStart;

    public string currentHeroSelected;

    public int currentLevel;

    public int numberSlotSkill;

    public bool openFirstRecharg;

    public long DiamondResetTime;

    /// <summary>
    /// JSON text read by OnGetDataTutorial.
    /// </summary>
    public string config_default_hero;
    #endregion

    #region AstrologyModel
    public List<LevelAstrologyModel> ListLevelAstrology = new List<LevelAstrologyModel>();

    /// <summary>
    /// Matches on the model's level field, not on list position; returns null when no model
    /// matches.
    /// </summary>
    public LevelAstrologyModel GetLevelAstrologyModelByID(int id)
    {
        foreach(LevelAstrologyModel item in ListLevelAstrology)
        {
            if(item.level == id)
            {
                return item;
            }
        }
        return null;
    }
    #endregion

    #region PlayerData
    /// <summary>
    /// Separate from dataPlayer.PlayerData; the getters and adders in this class work on this
    /// instance.
    /// </summary>
    public PlayerDataModel PlayerData = new PlayerDataModel();

    /// <summary>
    /// A preloaded prefab in Enemy wins when its name equals the enum name. Otherwise, names
    /// containing Boss but not MiniBoss load from the boss bundle, so MiniBossGoblin still loads
    /// from the enemy bundle.
    /// </summary>
    public GameObject GetEnemyPrefabs(Enemy_TYPE type)
    {
        if (Enemy.Count > 0)
        {
            foreach (GameObject item in Enemy)
            {
                if (item != null && item.name == type.ToString())
                {
                    return item;
                }
            }
        }

        if (type.ToString().Contains("Boss") && !type.ToString().Contains("MiniBoss"))
        {
            return AssetBundleController.Instance.LoadFromBundleBoss(type.ToString());
        }
        return AssetBundleController.Instance.LoadPrefabsEnemyByType(type.ToString());
    }

    #region GET/SET Sound

    private float _BGMValue = 0;
    /// <summary>
    /// Reading before the key exists calls the setter with 1, which stores the default, updates the
    /// field and refreshes music volume.
    /// </summary>
    public float BGMValue
    {
        get
        {
            if (!PlayerPrefs.HasKey("PP_BGM_VALUE"))
            {
                BGMValue=1;
            }
            return _BGMValue;
        }
        set
        {
            _BGMValue = value;
            PlayerPrefs.SetFloat("PP_BGM_VALUE", value);
            // Only music volume is pushed to SoundController here; the SFX setter stores its value
            // without this step.
            SoundController.Instance.ChangeMusicVolume();

        }
    }


    private float _SFXValue = 0;
    /// <summary>
    /// The first read without a stored key writes and returns 1.
    /// </summary>
    public float SFXValue
    {
        get
        {
            if (!PlayerPrefs.HasKey("PP_SFX_VALUE"))
            {
                SFXValue=1;
            }
            return _SFXValue;
        }
        set
        {
            _SFXValue = value;
            PlayerPrefs.SetFloat("PP_SFX_VALUE", value);
        }
    }

    private bool _BGMMute = false;
    /// <summary>
    /// The first read without a stored key persists false as 0; true is stored as 1.
    /// </summary>
    public bool BGMMute
    {
        get
        {
            if (!PlayerPrefs.HasKey("PP_BGM_MUTE"))
            {
                    BGMMute=false;
            }
            return _BGMMute;
        }
        set
        {
            _BGMMute = value;
            if (value == true)
            {
                PlayerPrefs.SetInt("PP_BGM_MUTE", 1);
            }
            else
            {
                PlayerPrefs.SetInt("PP_BGM_MUTE", 0);
            }
        }
    }

    private bool _SFXMute = false;
    /// <summary>
    /// Same storage rule as BGMMute, under its own key.
    /// </summary>
    public bool SFXMute
    {
        get
        {
            if (!PlayerPrefs.HasKey("PP_SFX_MUTE"))
            {
                SFXMute=false;
            }
            return _SFXMute;
        }
        set
        {
            _SFXMute = value;
            if (value == true)
            {
                PlayerPrefs.SetInt("PP_SFX_MUTE", 1);
            }
            else
            {
                PlayerPrefs.SetInt("PP_SFX_MUTE", 0);
            }
        }
    }
    #endregion
    #endregion

    #region Stamina
    public void UpdateStamina(float amount)
    {
        // Sends the amount as a string along with autoIncrease 1. On a response without errors,
        // the Stamina field of the returned script data replaces the local stamina; error
        // responses change nothing.
        new GameSparks.Api.Requests.LogEventRequest().SetEventKey("UPDATE_STAMINA")
            .SetEventAttribute("stamina", amount.ToString())
            .SetEventAttribute("autoIncrease",1)
            .Send((response) => {
            if (!response.HasErrors)
            {
                JSONNode Node = JSONNode.Parse(response.ScriptData.JSON);
                PlayerData.SetPlayerStamina(Node["Stamina"].AsFloat);

            }
        });
        
    }
    /// <summary>
    /// After waiting, requests another 0.2 stamina and schedules the next 60-second wait while
    /// Energy is at most MaxStamina; once Energy exceeds it, the chain ends.
    /// </summary>
    public IEnumerator CountDownStamina(int time)
    {
        yield return new WaitForSeconds(time);
        if (PlayerData.Energy.get() <= PlayerData.MaxStamina)
        {
            UpdateStamina(0.2f);
            StartCoroutine(CountDownStamina(60));
        }
    }

    public void StartCountDown()
    {
        // Each call starts a separate chain of 60-second waits.
        StartCoroutine(CountDownStamina(60));
    }

    #endregion

    #region ITEM
    public List<ItemCashShopModel> ListItemCashShop = new List<ItemCashShopModel>();
    public List<UnlockSlotSkillModel> ListUnlockSlotSkill = new List<UnlockSlotSkillModel>();
    public List<ItemDailyShopModel> ListItemDailyShop = new List<ItemDailyShopModel>();
    public List<ItemExchangeModel> ListItemExchange = new List<ItemExchangeModel>();
    public List<ItemChestRateModel> ListItemChestRate = new List<ItemChestRateModel>();
    public List<ItemIAPModel> ListItemIAP = new List<ItemIAPModel>();
    public List<ItemNormalTransmuteModel> ListItemNormalTransmuteModel = new List<ItemNormalTransmuteModel>();

    public List<string> ListItemEnoughMaterial = new List<string>();

    /// <summary>
    /// Exact string match against the short codes in ListItemEnoughMaterial.
    /// </summary>
    public bool CheckITenEnoughMaterial(string shortCode)
    {
        foreach (string item in ListItemEnoughMaterial)
        {
            if (item == shortCode)
            {
                return true;
            }
        }
        return false;
    }

    public List<InventoryModel> ListItemInventory = new List<InventoryModel>();

    public List<InventoryModel> ListEquipmentData = new List<InventoryModel>();


    public List<HeroEquipItemModel> ListTmpEquipItem = new List<HeroEquipItemModel>();

    /// <summary>
    /// dung cho anh hung
    /// </summary>
    public List<HeroEquipItemModel> ListHeroEquipItem = new List<HeroEquipItemModel>();

    public List<BonusSetNameModel> ListBonusSetNameModel = new List<BonusSetNameModel>();
    #endregion

    #region Inventory

    /// <summary>
    /// day cung dung de luu luu item inventory khi cho khi vao game
    /// </summary>
    public List<InventoryModel> ListItemInventoryInGame = new List<InventoryModel>();
    #endregion

    #region Avatar
    public List<string> ShowNotificationOnOnBtnHero = new List<string>();
    public List<AvatarData> ListAvatarData = new List<AvatarData>();

    #endregion
    #region Show Review
    [SerializeField]
    public int ShowReview
    {
        // A missing key is written as 0 before reading, so the getter always returns a stored
        // value.
        get
        {
            if (!PlayerPrefs.HasKey("PP_SHOW_REVIEW"))
            {
                PlayerPrefs.SetInt("PP_SHOW_REVIEW", 0);
            }
            return PlayerPrefs.GetInt("PP_SHOW_REVIEW");
        }
        set
        {
            PlayerPrefs.SetInt("PP_SHOW_REVIEW", value);
        }
    }

    #endregion

    #region Tutorial Chap

    /// <summary>
    /// Same first-read default of 0 as ShowReview.
    /// </summary>
    public int TutorialChap
    {
        get
        {
            if (!PlayerPrefs.HasKey("PP_TUTORIAL_CHAP"))
            {
                PlayerPrefs.SetInt("PP_TUTORIAL_CHAP", 0);
            }
            return PlayerPrefs.GetInt("PP_TUTORIAL_CHAP");
        }
        set
        {
            PlayerPrefs.SetInt("PP_TUTORIAL_CHAP", value);
        }
    }

    #endregion

    #region Auto Target Skilll

    /// <summary>
    /// Stored as 1 for true and 0 for false; reads default to false.
    /// </summary>
    public bool AutoTargetSkill
    {
        get
        {
            if (!PlayerPrefs.HasKey("PP_AUTO_TARGET_SKILL"))
            {
                PlayerPrefs.SetInt("PP_AUTO_TARGET_SKILL", 0);
            }
            return (PlayerPrefs.GetInt("PP_AUTO_TARGET_SKILL") == 1 ? true : false);
        }
        set
        {
            if (value == true)
            {
                PlayerPrefs.SetInt("PP_AUTO_TARGET_SKILL", 1);
            }
            else
            {
                PlayerPrefs.SetInt("PP_AUTO_TARGET_SKILL", 0);
            }
        }
    }
    #endregion
    #region TEST

    /// <summary>
    /// Set true in Awake and overwritten by the GameSparks availability callback.
    /// </summary>
    public bool IsConnected2Sever;

    #endregion
}
