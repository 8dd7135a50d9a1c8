/*
 * Downloads, caches and serves the game's Unity asset bundles. A server config, srcOnline, is
 * compared entry by entry with the last stored copy, srcOffline, which is kept as JSON in
 * PlayerPrefs under SV_CONFIG. Where a URL changed, the stored version number is raised so
 * LoadAssetBundle's cache lookup fetches a fresh copy, and the resulting bundles land in public
 * fields and lists. DownloadAssetBundle and DownloadAssetBundleBeforeTutorial run these download
 * coroutines one after another, save srcOffline, then route to the tutorial scene or to
 * touch-to-play. PrepareAssetBundle then loads the prefabs for a chosen map into DataManager. The
 * synchronous Load and OnGet methods only read bundles that earlier downloads have already filled
 * in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Firebase.Analytics;
using Newtonsoft.Json;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AssetBundleController : MonoBehaviour
{
    /// <summary>
    /// Backing field for the scene-persistent singleton; set in Awake.
    /// </summary>
    private static AssetBundleController _instance;

    public static AssetBundleController Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Single bundles, each replaced whole by its download coroutine's callback. Several getters
    /// below dereference them without a null check, so they must be loaded first.
    /// </summary>
    public AssetBundle bundleMap, bundleUI, bundleGameConfig, bundleGameItem;
    /// <summary>
    /// One bundle per URL entry, appended in URL order, so a list index matches the numeric prefix
    /// that the getters parse from names such as "2_X". Calling a download again appends again
    /// unless UnloadAllInGame cleared the list.
    /// </summary>
    public List<AssetBundle> bundleHero = new List<AssetBundle>();
    public List<AssetBundle> bundleEnemy = new List<AssetBundle>();
    public List<AssetBundle> bundleBoss = new List<AssetBundle>();
    public List<AssetBundle> bundleSound = new List<AssetBundle>();
    public List<AssetBundle> bundleAstrology = new List<AssetBundle>();
    /// <summary>
    /// Enemy skeleton data cached for the selected map by PrepareEnemySkeletonDataAsset and
    /// searched first by OnGetSkeletonDataAsset(Enemy_TYPE).
    /// </summary>
    public List<SkeletonDataAsset> listSkeletonDataAsset = new List<SkeletonDataAsset>();
    /// <summary>
    /// srcOnline is not assigned in this class, so it must be set before any download coroutine
    /// runs. srcOffline holds the URLs and version numbers last used for caching and is written
    /// back to PlayerPrefs after downloads.
    /// </summary>
    public ServerResponseConfig srcOnline, srcOffline;
    /// <summary>
    /// Running sum of bytesDownloaded across every LoadAssetBundle call; it is never reset here.
    /// </summary>
    public int TotalDownLoad = 0;
    public GameObject mapTest;
    /// <summary>
    /// CurrentDown and totalCount form the "n/total" label shown while loading. Each bundle fetched
    /// through LoadAssetBundle adds one to CurrentDown; the entry coroutines reset it and set
    /// totalCount.
    /// </summary>
    private int CurrentDown = 0;

    private int totalCount;

    private void Awake()
    {
        // The first instance to wake registers itself and survives scene loads; any later copy
        // destroys its own GameObject.
        if (_instance == null)
        {
            _instance = FindObjectOfType<AssetBundleController>();
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        // Without a saved config, srcOffline starts from a fresh ServerResponseConfig, so every
        // URL compares as changed and is downloaded with a raised version.
        if (PlayerPrefs.HasKey("SV_CONFIG"))
        {
            srcOffline = JsonConvert.DeserializeObject<ServerResponseConfig>(PlayerPrefs.GetString("SV_CONFIG"));
        }
        else
        {
            srcOffline = new ServerResponseConfig();
        }
    }

    public IEnumerator DownloadAssetBundleHero()
    {
        // When the server lists more heroes than were stored, the stored URL and version lists are
        // padded to the same length so index i exists in both. New slots hold an empty URL, fail
        // the Equals test below and take the update branch. For example, 2 stored and 3 online
        // adds one "" and one 0, and the third bundle loads with version 1.
        if (srcOnline.assetsHeroLinks.Count > srcOffline.assetsHeroLinks.Count)
        {
            int storedCount = srcOffline.assetsHeroLinks.Count;
            for (int i = 0; i < srcOnline.assetsHeroLinks.Count - storedCount; i++)
            {
                srcOffline.assetsHeroLinks.Add(string.Empty);
            }

            // The version list is padded against its own count, because it may not be the same
            // length as the URL list.
            storedCount = srcOffline.assetsHeroLinksVersion.Count;
            for (int i = 0; i < srcOnline.assetsHeroLinks.Count - storedCount; i++)
            {
                srcOffline.assetsHeroLinksVersion.Add(0);
            }
        }

        for (int i = 0; i < srcOnline.assetsHeroLinks.Count; i++)
        {
            // An unchanged URL reuses the stored version, so LoadFromCacheOrDownload can serve the
            // cached copy.
            if (srcOnline.assetsHeroLinks[i].Equals(srcOffline.assetsHeroLinks[i]))
            {
                CurrentDown++;
                yield return StartCoroutine(LoadAssetBundle(srcOffline.assetsHeroLinks[i],
                    $"{CurrentDown}/{totalCount}", srcOffline.assetsHeroLinksVersion[i],
                    (AssetBundle bundle) => { bundleHero.Add(bundle); }));
            }
            else
            {
                CurrentDown++;
                // A changed URL raises the version before the URL is stored. For example, URL A at
                // version 2 replaced by B becomes B at version 3, which forces a fresh download
                // instead of a cache hit.
                srcOffline.assetsHeroLinksVersion[i]++;
                srcOffline.assetsHeroLinks[i] = srcOnline.assetsHeroLinks[i];

                yield return StartCoroutine(LoadAssetBundle(srcOffline.assetsHeroLinks[i],
                    $"{CurrentDown}/{totalCount}", srcOffline.assetsHeroLinksVersion[i],
                    (AssetBundle bundle) => { bundleHero.Add(bundle); }));
            }
        }
    }

    public IEnumerator DownloadAssetBundleEnemy()
    {
        // Same padding and compare-then-raise scheme as DownloadAssetBundleHero, applied to the
        // enemy URL and version lists.
        if (srcOnline.assetsEnemyUrls.Count > srcOffline.assetsEnemyUrls.Count)
        {
            int storedCount = srcOffline.assetsEnemyUrls.Count;
            for (int i = 0; i < srcOnline.assetsEnemyUrls.Count - storedCount; i++)
            {
                srcOffline.assetsEnemyUrls.Add(string.Empty);
            }

            storedCount = srcOffline.assetsEnemyUrlsVersion.Count;
            for (int i = 0; i < srcOnline.assetsEnemyUrls.Count - storedCount; i++)
            {
                srcOffline.assetsEnemyUrlsVersion.Add(0);
            }
        }

        for (int i = 0; i < srcOnline.assetsEnemyUrls.Count; i++)
        {
            if (srcOnline.assetsEnemyUrls[i].Equals(srcOffline.assetsEnemyUrls[i]))
            {
                CurrentDown++;
                yield return StartCoroutine(LoadAssetBundle(srcOffline.assetsEnemyUrls[i],
                    $"{CurrentDown}/{totalCount}", srcOffline.assetsEnemyUrlsVersion[i],
                    (AssetBundle bundle) => { bundleEnemy.Add(bundle); }));
            }
            else
            {
                CurrentDown++;
                srcOffline.assetsEnemyUrlsVersion[i]++;
                srcOffline.assetsEnemyUrls[i] = srcOnline.assetsEnemyUrls[i];
                yield return StartCoroutine(LoadAssetBundle(srcOffline.assetsEnemyUrls[i],
                    $"{CurrentDown}/{totalCount}",
                    srcOffline.assetsEnemyUrlsVersion[i], (AssetBundle bundle) => { bundleEnemy.Add(bundle); }));
            }
        }
    }

    public IEnumerator DownloadAssetBundleMap(int map)
    {
        // Appends the chosen server map URL to the stored list with version 0 and loads it with
        // version 0, replacing bundleMap. The config is then saved at once, unlike most other
        // download coroutines.
        srcOffline.assetsMapUrls.Add(srcOnline.assetsMapUrls[map]);
        srcOffline.assetsMapUrlsVersion.Add(0);

        yield return StartCoroutine(LoadAssetBundle(srcOnline.assetsMapUrls[map],
            "Loading resource", 0, (AssetBundle bundle) => { bundleMap = bundle; }));
        PlayerPrefs.SetString("SV_CONFIG", JsonConvert.SerializeObject(srcOffline));
        PlayerPrefs.Save();
    }

    public IEnumerator DownloadAssetBundleBoss()
    {
        // Same padding and compare-then-raise scheme as the hero download, for boss bundles. Here
        // the URL is stored before the version is raised, which gives the same result.
        if (srcOnline.assetsBossUrls.Count > srcOffline.assetsBossUrls.Count)
        {
            int storedCount = srcOffline.assetsBossUrls.Count;
            for (int i = 0; i < srcOnline.assetsBossUrls.Count - storedCount; i++)
            {
                srcOffline.assetsBossUrls.Add(string.Empty);
            }

            storedCount = srcOffline.assetsBossUrlsVersion.Count;
            for (int i = 0; i < srcOnline.assetsBossUrls.Count - storedCount; i++)
            {
                srcOffline.assetsBossUrlsVersion.Add(0);
            }
        }

        for (int i = 0; i < srcOnline.assetsBossUrls.Count; i++)
        {
            if (srcOnline.assetsBossUrls[i].Equals(srcOffline.assetsBossUrls[i]))
            {
                CurrentDown++;
                yield return StartCoroutine(LoadAssetBundle(srcOffline.assetsBossUrls[i],
                    $"{CurrentDown}/{totalCount}", srcOffline.assetsBossUrlsVersion[i],
                    (AssetBundle bundle) => { bundleBoss.Add(bundle); }));
            }
            else
            {
                CurrentDown++;
                srcOffline.assetsBossUrls[i] = srcOnline.assetsBossUrls[i];
                srcOffline.assetsBossUrlsVersion[i]++;
                yield return StartCoroutine(LoadAssetBundle(srcOffline.assetsBossUrls[i],
                    $"{CurrentDown}/{totalCount}", srcOffline.assetsBossUrlsVersion[i],
                    (AssetBundle bundle) => { bundleBoss.Add(bundle); }));
            }
        }
    }

    public IEnumerator DownloadAssetBundleSound()
    {
        // Sound keeps the URL bookkeeping, but both branches build the bundle from the "sound"
        // TextAsset in Resources through LoadFromMemory, not from the URL. CurrentDown is not
        // advanced, so sound does not count toward the "n/total" label.
        if (srcOnline.assetsSound.Count > srcOffline.assetsSound.Count)
        {
            int storedCount = srcOffline.assetsSound.Count;
            for (int i = 0; i < srcOnline.assetsSound.Count - storedCount; i++)
            {
                srcOffline.assetsSound.Add(string.Empty);
            }

            storedCount = srcOffline.assetsSoundUrlsVersion.Count;
            for (int i = 0; i < srcOnline.assetsSound.Count - storedCount; i++)
            {
                srcOffline.assetsSoundUrlsVersion.Add(0);
            }
        }

        for (int i = 0; i < srcOnline.assetsSound.Count; i++)
        {
            if (srcOnline.assetsSound[i].Equals(srcOffline.assetsSound[i]))
            {
                TextAsset soundBundle = Resources.Load("sound") as TextAsset;
                if (soundBundle != null)
                {
                    // The bytes are cloned and the copy is passed to AssetBundle.LoadFromMemory.
                    var fileData = soundBundle.bytes.Clone() as byte[];

                    var soundAsset = AssetBundle.LoadFromMemory(fileData);


                    bundleSound.Add(soundAsset);
                }
                else
                {
                    Debug.Log("wtf");
                }
            }
            else
            {
                srcOffline.assetsSoundUrlsVersion[i]++;
                srcOffline.assetsSound[i] = srcOnline.assetsSound[i];
                TextAsset soundBundle = Resources.Load("sound") as TextAsset;
                if (soundBundle != null)
                {
                    var fileData = soundBundle.bytes.Clone() as byte[];

                    var soundAsset = AssetBundle.LoadFromMemory(fileData);


                    bundleSound.Add(soundAsset);
                }
            }
        }

        yield return null;
    }

    public IEnumerator DownloadAssetBundleConfig()
    {
        // Game config is a single URL and version rather than a list, and uses the same
        // equal-reuse, changed-raise rule.
        if (srcOnline.assetsGameConfigUrls.Equals(srcOffline.assetsGameConfigUrls))
        {
            CurrentDown++;
            yield return StartCoroutine(LoadAssetBundle(srcOffline.assetsGameConfigUrls,
                $"{CurrentDown}/{totalCount}", srcOffline.assetsGameConfigUrlsVersion,
                (AssetBundle bundle) => { bundleGameConfig = bundle; }));
        }
        else
        {
            CurrentDown++;
            srcOffline.assetsGameConfigUrlsVersion++;
            srcOffline.assetsGameConfigUrls = srcOnline.assetsGameConfigUrls;

            yield return StartCoroutine(LoadAssetBundle(srcOffline.assetsGameConfigUrls,
                $"{CurrentDown}/{totalCount}",
                srcOffline.assetsGameConfigUrlsVersion, (AssetBundle bundle) => { bundleGameConfig = bundle; }));
        }
    }

    public IEnumerator DownloadAssetBundleItem()
    {
        if (srcOnline.assetsItemUrl.Equals(srcOffline.assetsItemUrl))
        {
            CurrentDown++;
            // When the URL is unchanged, the stored version is copied onto srcOnline, so the load
            // below uses the cached version number.
            srcOnline.assetsItemUrlVersion = srcOffline.assetsItemUrlVersion;
            yield return StartCoroutine(LoadAssetBundle(srcOnline.assetsItemUrl,
                $"{CurrentDown}/{totalCount}", srcOnline.assetsItemUrlVersion,
                (AssetBundle bundle) => { bundleGameItem = bundle; }));
        }
        else
        {
            CurrentDown++;
            srcOffline.assetsItemUrlVersion++;
            srcOffline.assetsItemUrl = srcOnline.assetsItemUrl;
            yield return StartCoroutine(LoadAssetBundle(srcOffline.assetsItemUrl,
                $"{CurrentDown}/{totalCount}", srcOffline.assetsItemUrlVersion,
                (AssetBundle bundle) => { bundleGameItem = bundle; }));
        }
    }

    public IEnumerator DownloadAssetBundleUI()
    {
        // Skips the download entirely while a UI bundle is loaded; UnloadAllUI unloads it.
        if (bundleUI == null)
        {
            if (srcOnline.assetsUI.Equals(srcOffline.assetsUI))
            {
                CurrentDown++;
                srcOnline.assetsUIVersion = srcOffline.assetsUIVersion;
                yield return StartCoroutine(LoadAssetBundle(srcOnline.assetsUI, $"{CurrentDown}/{totalCount}",
                    srcOnline.assetsUIVersion, (AssetBundle bundle) => { bundleUI = bundle; }));
            }
            else
            {
                CurrentDown++;
                srcOffline.assetsUIVersion++;
                srcOffline.assetsUI = srcOnline.assetsUI;
                // Both branches load srcOnline's URL; in the changed branch it has just been
                // copied into srcOffline, so the two are the same.
                yield return StartCoroutine(LoadAssetBundle(srcOnline.assetsUI, $"{CurrentDown}/{totalCount}",
                    srcOffline.assetsUIVersion, (AssetBundle bundle) => { bundleUI = bundle; }));
            }
        }
    }

    public IEnumerator DownloadAssetBundleAstrology()
    {
        if (srcOnline.assetsAstrologyUrls.Count > srcOffline.assetsAstrologyUrls.Count)
        {
            int storedCount = srcOffline.assetsAstrologyUrls.Count;
            for (int i = 0; i < srcOnline.assetsAstrologyUrls.Count - storedCount; i++)
            {
                srcOffline.assetsAstrologyUrls.Add(string.Empty);
            }

            storedCount = srcOffline.assetsAstrologyUrlsVersion.Count;
            for (int i = 0; i < srcOnline.assetsAstrologyUrls.Count - storedCount; i++)
            {
                srcOffline.assetsAstrologyUrlsVersion.Add(0);
            }
        }

        for (int i = 0; i < srcOnline.assetsAstrologyUrls.Count; i++)
        {
            if (srcOnline.assetsAstrologyUrls[i].Equals(srcOffline.assetsAstrologyUrls[i]))
            {
                CurrentDown++;
                yield return StartCoroutine(LoadAssetBundle(srcOffline.assetsAstrologyUrls[i],
                    $"{CurrentDown}/{totalCount}", srcOffline.assetsAstrologyUrlsVersion[i],
                    (AssetBundle bundle) => { bundleAstrology.Add(bundle); }));
            }
            else
            {
                CurrentDown++;
                srcOffline.assetsAstrologyUrlsVersion[i]++;
                srcOffline.assetsAstrologyUrls[i] = srcOnline.assetsAstrologyUrls[i];


                yield return StartCoroutine(LoadAssetBundle(srcOffline.assetsAstrologyUrls[i],
                    $"{CurrentDown}/{totalCount}",
                    srcOffline.assetsAstrologyUrlsVersion[i], (AssetBundle bundle) => { bundleAstrology.Add(bundle); }));
            }
        }
    }

    public IEnumerator DownloadAssetBundleBeforeTutorial()
    {
        // First-run path. totalCount is fixed at 5 for the label, whatever the list lengths are.
        UILogin.Instance.PanelPreLoading.SetActive(false);
        CurrentDown = 0;
        totalCount = 5;
        // A loaded item bundle marks that downloads already ran this session, so they are skipped.
        if (bundleGameItem== null)
        {
            yield return StartCoroutine(DownloadAssetBundleMap(0));
            FirebaseAnalytics.LogEvent("after_loading_asset", "number", 1);
            yield return StartCoroutine(DownloadAssetBundleHero());
            yield return StartCoroutine(DownloadAssetBundleEnemy());
            yield return StartCoroutine(DownloadAssetBundleBoss());
            yield return StartCoroutine(DownloadAssetBundleConfig());
            yield return StartCoroutine(DownloadAssetBundleItem());
            yield return StartCoroutine(DownloadAssetBundleSound());
        }

        yield return null;

        // Persists the updated URLs and versions so the next launch can reuse cached bundles.
        PlayerPrefs.SetString("SV_CONFIG", JsonConvert.SerializeObject(srcOffline));
        PlayerPrefs.Save();

        // LoadAsset runs after the config and item bundles are in place, then the tutorial hero
        // and map are prepared before scene index 2 is loaded.
        DataManager.Instance.LoadAsset();
        yield return StartCoroutine(PrepareAssetBundleTutorialMap());
        SceneManager.LoadScene(2);
    }

    public IEnumerator DownloadAssetBundle()
    {
        UILogin.Instance.PanelPreLoading.SetActive(false);
        if (bundleGameItem == null)
        {
            // Label total = one per enemy URL plus one each for UI, config and item (sound does
            // not advance the count). For example, 4 enemy URLs gives totalCount 7 and labels from
            // "1/7" to "7/7".
            totalCount = srcOnline.assetsEnemyUrls.Count + 1 + 1 + 1;
            CurrentDown = 0;
            yield return StartCoroutine(DownloadAssetBundleEnemy());
            FirebaseAnalytics.LogEvent("after_loading_asset", "number", 1);
            yield return StartCoroutine(DownloadAssetBundleUI());
            yield return StartCoroutine(DownloadAssetBundleSound());
            yield return StartCoroutine(DownloadAssetBundleConfig());
            yield return StartCoroutine(DownloadAssetBundleItem());
            DataManager.Instance.LoadAsset();
            PlayerPrefs.SetString("SV_CONFIG", JsonConvert.SerializeObject(srcOffline));
            PlayerPrefs.Save();
        }

        // A TutorialChap of 0 sends the player straight into the tutorial scene. Any other value
        // loads player data and then shows touch-to-play.
        if (DataManager.Instance.TutorialChap != 0)
        {
            LoadDataFromJson.Instance.RequestAllData();
            // Blocks this coroutine frame by frame until LoadDataFromJson reports all requests
            // finished.
            yield return new WaitWhile(() => !LoadDataFromJson.Instance.FinishRequestAllData);
            // End-game results stored locally are sent only for the current player's name. Those
            // entries are then removed, and other players' entries are kept in the list.
            if (PlayerPrefs.HasKey("PP_SAVE_DATA_END_GAME"))
            {
                List<SaveDataEndgame> listSaveDataFormPrefs =
                    JsonConvert.DeserializeObject<List<SaveDataEndgame>>(
                        PlayerPrefs.GetString("PP_SAVE_DATA_END_GAME"));
                for (int i = 0; i < listSaveDataFormPrefs.Count; i++)
                {
                    if (DataManager.Instance.PlayerData.PlayerName == listSaveDataFormPrefs[i].UserName)
                    {
                        RequestData.Instance.SendSaveResult2Server(listSaveDataFormPrefs[i]);
                    }
                }

                listSaveDataFormPrefs.RemoveAll(data => data.UserName == DataManager.Instance.PlayerData.PlayerName);

                PlayerPrefs.SetString("PP_SAVE_DATA_END_GAME", JsonConvert.SerializeObject(listSaveDataFormPrefs));
            }

            UILogin.Instance.ShowTouchToPlay();
        }
        else
        {
            yield return StartCoroutine(PrepareAssetBundleTutorialMap());
            SceneManager.LoadScene(2);
        }

        Debug.Log(DataManager.Instance.TutorialChap);

        yield return null;
    }

    /// <summary>
    /// Shared bundle loader. It waits for the cache system, starts a cached-or-download request
    /// keyed by URL and version, shows whichever loading screens exist with showName as the label,
    /// and passes the resulting bundle to the callback.
    /// </summary>
    private IEnumerator LoadAssetBundle(string url, string showName, int version, Action<AssetBundle> returnAssetBundle)
    {
        // Caching must be ready before LoadFromCacheOrDownload is used, so the loader waits one
        // frame at a time until it is.
        while (!Caching.ready)
        {
            yield return null;
        }

        WWW www = WWW.LoadFromCacheOrDownload(url, version);
        if (UILogin.Instance != null)
        {
            // Each screen's loading view gets a different OnShow argument: int.MaxValue for login,
            // 0 for gameplay, and the selected map's chapter for the main menu.
            UILogin.Instance.LoadingSceneController.OnShow(int.MaxValue);
            UILogin.Instance.LoadingSceneController.TextShoW = showName;
        }

        if (UIGamePlayController.Instance != null)
        {
            UIGamePlayController.Instance.LoadingSceneController.OnShow(0);
            UIGamePlayController.Instance.LoadingSceneController.TextShoW = showName;
        }

        if (UIMainMenu.Instance != null)
        {
            UIMainMenu.Instance.LoadingSceneController.OnShow(ToolsHelper.GetMapChapter(GameManager.Instance.CurrentSelectedMap));
            UIMainMenu.Instance.LoadingSceneController.TextShoW = showName;
        }

        // Progress is pushed to every active loading view once per frame until the request
        // finishes.
        while (!www.isDone)
        {
            yield return null;

            if (UILogin.Instance != null)
            {
                UILogin.Instance.LoadingSceneController.Progress = www.progress;
            }

            if (UIGamePlayController.Instance != null)
            {
                UIGamePlayController.Instance.LoadingSceneController.Progress = www.progress;
            }

            if (UIMainMenu.Instance != null)
            {
                UIMainMenu.Instance.LoadingSceneController.Progress = www.progress;
            }
        }

        TotalDownLoad += www.bytesDownloaded;

        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error); // Báo lỗi ở đây
            yield return null;
        }


        returnAssetBundle(www.assetBundle);
    }

    public IEnumerator PrepareAssetBundleTutorialMap()
    {
        // The tutorial always uses the hero prefab named "Ashe" and the "0_MapTutorial" prefab, so
        // bundleHero and bundleMap must already be loaded.
        yield return StartCoroutine(LoadPrefab("Ashe", bundleHero,
            (GameObject prefab) => { DataManager.Instance.CurrentHero = prefab; }));
        yield return StartCoroutine(LoadPrefabSingleBundle("0_MapTutorial", bundleMap,
            (GameObject prefab) =>
            {
                DataManager.Instance.CurrentMap = prefab;
                Debug.LogError(DataManager.Instance.CurrentMap.ToString());
            }));
    }

    /// <summary>
    /// Loads everything one map needs. It caches enemy skeleton data, unloads the UI bundle,
    /// downloads the boss, hero and mode-specific bundles, then loads the hero, enemy and map
    /// prefabs into DataManager.
    /// </summary>
    public IEnumerator PrepareAssetBundle(int mapIndex = 0)
    {
        // Reads bundleEnemy, so enemy bundles must already be loaded by DownloadAssetBundle.
        PrepareEnemySkeletonDataAsset(mapIndex);

        UnloadAllUI();

        if (IsBossMap(mapIndex))
        {
            yield return StartCoroutine(DownloadAssetBundleBoss());
        }

        yield return StartCoroutine(DownloadAssetBundleHero());
        switch (GlobalData.ModeGame)
        {
            case MODE_GAME.ASTROLOGY:
                yield return StartCoroutine(DownloadAssetBundleBoss());
                yield return StartCoroutine(DownloadAssetBundleAstrology());
                break;
            case MODE_GAME.CAMPAIGN:
                // Campaign maps come in groups by index; GetHasMapBundle picks the server map
                // entry, for example map 12 gives entry 2.
                yield return StartCoroutine(DownloadAssetBundleMap(GetHasMapBundle(mapIndex)));
                break;
        }


        yield return StartCoroutine(LoadPrefab(DataManager.Instance.GetStringNameSelectedHero(), bundleHero
            , (GameObject prefab) => { DataManager.Instance.CurrentHero = prefab; }));
        for (int i = 0;
            i < DataManager.Instance.ListDataMap[mapIndex].typesEnemy.Count;
            i++)
        {
            yield return StartCoroutine(LoadPrefab(DataManager.Instance.ListDataMap[mapIndex].typesEnemy[i].ToString(),
                bundleEnemy, (GameObject prefab) =>
                {
                    // Prefabs that are already listed are not added a second time.
                    if (!DataManager.Instance.Enemy.Contains(prefab))
                    {
                        DataManager.Instance.Enemy.Add(prefab);
                    }
                }));
        }

        switch (GlobalData.ModeGame)
        {
            case MODE_GAME.ASTROLOGY:
                yield return StartCoroutine(LoadPrefab("Astrology" + GlobalData.IDLevelAstrology, bundleAstrology,
                    (GameObject prefab) => { DataManager.Instance.CurrentMap = prefab; }));
                break;
            case MODE_GAME.CAMPAIGN:
                yield return StartCoroutine(LoadPrefabSingleBundle(ToolsHelper.GetMapBundleName(mapIndex), bundleMap, (GameObject prefab) => { DataManager.Instance.CurrentMap = prefab; }));
                break;
        }

        switch (GlobalData.ModeGame)
        {
            case MODE_GAME.ASTROLOGY:
                break;
            case MODE_GAME.CAMPAIGN:
                // Unload(false) releases the map bundle while keeping the CurrentMap prefab that
                // was just loaded from it.
                bundleMap.Unload(false);
                break;
        }
    }

    /// <summary>
    /// Map index to server map-URL entry: 0–9 gives 1, 10–24 gives 2, 25–43 gives 3, and anything
    /// higher gives int.MaxValue.
    /// </summary>
    public int GetHasMapBundle(int index)
    {
        if (index < 10) return 1;
        if (index < 25) return 2;
        if (index < 44) return 3;
        return int.MaxValue;
    }

    public bool IsBossMap(int index)
    {
        // These are the last index of each GetHasMapBundle range: 9, 24 and 43.
        if (index == 9 || index == 24 || index == 43) return true;
        return false;
    }

    private IEnumerator LoadPrefabSingleBundle(string prefabName, AssetBundle bundle, Action<GameObject> returnObject)
    {
        // If the bundle lacks the name, the callback is never called and the caller's target keeps
        // its old value.
        if (bundle.Contains(prefabName))
        {
            AssetBundleRequest request =
                bundle.LoadAssetAsync(prefabName, typeof(GameObject));
            yield return request;
            returnObject(request.asset as GameObject);
        }
    }

    private IEnumerator LoadPrefab(string prefabName, List<AssetBundle> bundle, Action<GameObject> returnObject)
    {
        // Names with an underscore are searched in every bundle of the list, and the callback runs
        // once for each bundle that contains the name. Other names are loaded from the first
        // bundle only.
        if (prefabName.Contains("_"))
        {
            for (int i = 0; i < bundle.Count; i++)
            {
                if (bundle[i].Contains(prefabName))
                {
                    AssetBundleRequest request =
                        bundle[i].LoadAssetAsync(prefabName, typeof(GameObject));
                    yield return request;
                    returnObject(request.asset as GameObject);
                }
            }
        }
        else
        {
            AssetBundleRequest request = bundle[0].LoadAssetAsync(prefabName, typeof(GameObject));
            yield return request;
            returnObject(request.asset as GameObject);
        }
    }

    /// <summary>
    /// Returns the first hero bundle containing the name, or null if none does.
    /// </summary>
    public GameObject LoadGameObjectFromHero(string prefabName)
    {
        for (int i = 0; i < bundleHero.Count; i++)
        {
            if (bundleHero[i].Contains(prefabName))
            {
                return bundleHero[i].LoadAsset<GameObject>(prefabName);
            }
        }

        return null;
    }

    /// <summary>
    /// The index is the number before the first underscore, for example "2_X" reads bundleEnemy[2].
    /// A name without an underscore uses index 0. The same rule is used by the other prefix-based
    /// getters below.
    /// </summary>
    public GameObject LoadGameObjectFromEnemy(string prefabName)
    {
        int index = 0;
        if (prefabName.Contains("_"))
        {
            index = int.Parse(prefabName.Split('_')[0]);
        }

        return bundleEnemy[index].LoadAsset<GameObject>(prefabName);
    }

    public GameObject LoadPrefabsEnemyByType(string prefabName)
    {
        int index = 0;
        if (prefabName.Contains("_"))
        {
            index = int.Parse(prefabName.Split('_')[0]);
        }

        // Besides returning the prefab, it records it in DataManager.Instance.Enemy unless it is
        // already there.
        GameObject prefab = bundleEnemy[index].LoadAsset<GameObject>(prefabName);
        if (!DataManager.Instance.Enemy.Contains(prefab))
        {
            DataManager.Instance.Enemy.Add(prefab);
        }

        return prefab;
    }

    public GameObject LoadFromBundleBoss(string prefabName)
    {
        int index = 0;
        if (prefabName.Contains("_"))
        {
            index = int.Parse(prefabName.Split('_')[0]);
        }

        return bundleBoss[index].LoadAsset<GameObject>(prefabName);
    }

    public AudioClip LoadFromBundleSound(string prefabName)
    {
        int index = 0;
        if (prefabName.Contains("_"))
        {
            index = int.Parse(prefabName.Split('_')[0]);
        }

        return bundleSound[index].LoadAsset<AudioClip>(prefabName);
    }

    public DataBossDefault LoadDataBossDefault()
    {
        // These config getters load fixed asset names from bundleGameConfig, which has to be
        // loaded first.
        return bundleGameConfig.LoadAsset<DataBossDefault>("DataBossDefault");
    }

    public DataEnemyDefault LoadDataEnemyDefault()
    {
        return bundleGameConfig.LoadAsset<DataEnemyDefault>("DataEnemyDefault");
    }

    public GamePlayResource LoadDataGamePlayResource()
    {
        return bundleGameConfig.LoadAsset<GamePlayResource>("GamePlayResource");
    }
    
    public DataGameConfig LoadDataGameConfig()
    {
        return bundleGameConfig.LoadAsset<DataGameConfig>("DataGameConfig");
    }

    public Sprite LoadFromBundleGameConfig(string prefabName)
    {
        // The UI and game-config sprite getters return null while their bundle is not loaded.
        if (bundleGameConfig != null)
        {
            return bundleGameConfig.LoadAsset<Sprite>(prefabName);
        }

        return null;
    }

    public Sprite LoadFromBundleUI(string prefabName)
    {
        if (bundleUI != null)
        {
            return bundleUI.LoadAsset<Sprite>(prefabName);
        }

        return null;
    }

    public Sprite LoadFromBundleItem(string prefabName)
    {
        return bundleGameItem.LoadAsset<Sprite>(prefabName);
    }

    public GameObject LoadGameObjectFromBundleItem(string prefabName)
    {
        // Falls back to the "Hero_card" prefab when the item bundle has no GameObject with that
        // name.
        GameObject prefab = bundleGameItem.LoadAsset<GameObject>(prefabName);
        if (prefab == null)
        {
            prefab = bundleGameItem.LoadAsset<GameObject>("Hero_card");
        }

        return prefab;
    }


    /// <summary>
    /// The asset name joins "da_", the enum name and the skin number, for example type "1_X" with
    /// skin 3 loads "da_1_X3" from bundleHero[1].
    /// </summary>
    public SkeletonDataAsset OnGetSkeletonHeroDataAsset(HERO_TYPE type, int skin)
    {
        int index = 0;
        if (type.ToString().Contains("_"))
        {
            index = int.Parse(type.ToString().Split('_')[0]);
        }

        return bundleHero[index].LoadAsset<SkeletonDataAsset>("da_" + type + skin);
    }

    public SkeletonDataAsset OnGetSkeletonHeroDataAsset(HERO_TYPE type)
    {
        int index = 0;
        if (type.ToString().Contains("_"))
        {
            index = int.Parse(type.ToString().Split('_')[0]);
        }

        return bundleHero[index].LoadAsset<SkeletonDataAsset>("da_" + type);
    }

    public SkeletonDataAsset OnGetSkeletonDataAsset(string assetName)
    {
        int index = 0;
        // Always reads the first enemy bundle.
        return bundleEnemy[index].LoadAsset<SkeletonDataAsset>(assetName);
    }

    public void PrepareEnemySkeletonDataAsset(int level)
    {
        // Reads the map from GameManager.Instance.CurrentSelectedMap. Types whose name contains
        // "Boss" are skipped, so only regular enemies are cached, each from the bundle given by
        // its numeric prefix.
        listSkeletonDataAsset.Clear();
        for (int i = 0;
            i < DataManager.Instance.ListDataMap[GameManager.Instance.CurrentSelectedMap].typesEnemy.Count;
            i++)
        {
            string nameTypeOfEnemy = DataManager.Instance.ListDataMap[GameManager.Instance.CurrentSelectedMap].typesEnemy[i].ToString();
            if (!nameTypeOfEnemy.Contains("Boss"))
            {
                int index = 0;
                if (nameTypeOfEnemy.Contains("_"))
                {
                    index = int.Parse(nameTypeOfEnemy.ToString().Split('_')[0]);
                }

                listSkeletonDataAsset.Add(
                    bundleEnemy[index].LoadAsset<SkeletonDataAsset>("da_" + nameTypeOfEnemy));
            }
        }
    }

    public SkeletonDataAsset OnGetSkeletonDataAsset(Enemy_TYPE type)
    {
        // Returns the first cached asset whose name contains the type's name. Only when there is
        // no match does it load "da_" plus the type from the prefixed enemy bundle.
        foreach (var skele in listSkeletonDataAsset)
        {
            if (skele.name.Contains(type.ToString()))
            {
                return skele;
            }
        }

        int index = 0;
        if (type.ToString().Contains("_"))
        {
            index = int.Parse(type.ToString().Split('_')[0]);
        }

        return bundleEnemy[index].LoadAsset<SkeletonDataAsset>("da_" + type);
    }

    public GameObject LoadGameObjectFromBundleGameConfig(string prefabName)
    {
        return bundleGameConfig.LoadAsset<GameObject>(prefabName);
    }

    /// <summary>
    /// Unload(true) also destroys objects loaded from these bundles, so prefabs taken from them
    /// stop being valid. The boss and hero lists are cleared so that the next download fills them
    /// again from index 0.
    /// </summary>
    public void UnloadAllInGame()
    {
        foreach (var bundle in bundleBoss)
        {
            bundle.Unload(true);
        }

        bundleBoss.Clear();

        foreach (var bundle in bundleHero)
        {
            bundle.Unload(true);
        }

        bundleHero.Clear();

        if (bundleMap != null)
            bundleMap.Unload(true);
    }



    /// <summary>
    /// Called at the start of PrepareAssetBundle. bundleUI keeps its reference after unloading, so
    /// DownloadAssetBundleUI's null test still treats it as loaded.
    /// </summary>
    public void UnloadAllUI()
    {
        if (bundleUI != null)
            bundleUI.Unload(true);
    }
}
