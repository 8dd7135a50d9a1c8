/*
 * Astrology level list screen, exposed as a singleton through Instance. InitListLevelAstrology
 * sorts DataManager's level list, destroys old entries and instantiates one LevelAstrologyDetail
 * per model. ListItem keeps those entries so star, chance and effect updates can be pushed to each
 * one. StartLevel records the chosen level and game mode in GlobalData and shows the loading
 * screen. It then prepares an asset bundle and loads scene index 2 asynchronously while reporting
 * progress.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIAstrology : UIControler
{
    /// <summary>
    /// Set in Awake; if several instances wake, the last one wins.
    /// </summary>
    public static UIAstrology Instance
    {
        get;
        private set;
    }
    public List<GameObject> ListItem;

    [Header("ManagerLevel")]
    public GameObject levelHoroPrf;
    public Transform levelHoroParent;

    public Sprite[] ListIconBoss;
    public Sprite[] ListIconAstrology;

    public GameObject LoadingBar;
    public Text LoadingText;
    public Image Progressbar;
    public Transform effectSlider;

    public Text txtChance;

    public GameObject PanelAstrologyDetail;


    public UIButton btnAdd;

    private GameObject _goLevel;

    private void Awake()
    {
        Instance = this;
    }

    public override void Start()
    {
        base.Start();
        btnBack.SetUpEvent(OnHide);
        btnAdd.SetUpEvent(AddChance);
        // The screen hides itself after wiring its buttons, so it starts closed.
        gameObject.SetActive(false);    
    }

    public override void OnHide()
    {
        base.OnHide();

        // Only the list is cleared; the entry objects stay under levelHoroParent until the next
        // InitListLevelAstrology destroys them.
        ListItem.Clear();
    }

    public void OnEnable()
    {
        if (UIMainMenu.Instance != null)
        {
            UIMainMenu.Instance.EffectFirstRecharge.SetActive(false);
        }
    }
    public void OnDisable()
    {
        UIMainMenu.Instance.CheckButtonFirstRecharge();
    }
    void AddChance()
    {
    }

    public void InitListLevelAstrology()
    {
        // Chances are shown out of a fixed 2, as in OnUpdateChance.
        txtChance.text = DataManager.Instance.PlayerData.Chance.get() + "/" + 2;
        // currentLevel is refreshed before SetData, which compares it with each model's
        // RequireLevel.
        DataManager.Instance.currentLevel = DataManager.Instance.GetPlayerLevel();
        // Uses the models' default comparer, so the list order comes from LevelAstrologyModel.
        DataManager.Instance.ListLevelAstrology.Sort();
        foreach (Transform child in levelHoroParent)
        {
            // Destroy is deferred to the end of the frame, so old children still exist while the
            // new ones are added.
            Destroy(child.gameObject);
        }

        ListItem = new List<GameObject>();
        for (int i = 0; i < DataManager.Instance.ListLevelAstrology.Count; i++)
        {
            _goLevel = Instantiate(levelHoroPrf, Vector3.zero, new Quaternion());
            _goLevel.transform.SetParent(levelHoroParent);
            _goLevel.transform.localScale = Vector3.one;
            // The list position i becomes the entry's LevelAstrologyID.
            _goLevel.GetComponent<LevelAstrologyDetail>().SetData(DataManager.Instance.ListLevelAstrology[i], i);
            ListItem.Add(_goLevel);
        }
    }
    public void UpdateStarsDetail()
    {
        for (int i = 0; i < ListItem.Count; i++)
        {
            ListItem[i].GetComponent<LevelAstrologyDetail>().UpdateStars();
        }
    }

    public void OnUpdateChance()
    {
        txtChance.text = DataManager.Instance.PlayerData.Chance.get() + "/2";
                
    }
    public void HideEffectItem()
    {
        for (int i = 0; i < ListItem.Count; i++)
        {
            if (ListItem[i] != null)
            {
                ListItem[i].GetComponent<LevelAstrologyDetail>().EffectItem.SetActive(false);
            }
        }
    }

    public void ShowEffectItem ()
    {
        for (int i = 0; i < ListItem.Count; i++)
        {
            if (ListItem[i] != null)
            {
                // Restores each effect to the state SetData chose, so locked entries stay dark.
                ListItem[i].GetComponent<LevelAstrologyDetail>().EffectItem.SetActive(ListItem[i].GetComponent<LevelAstrologyDetail>().isShowEffect);
            }
        }
    }


    public void StartLevel(int level)
    {
        // Effects are hidden before the loading screen is brought to the front.
        HideEffectItem();
        Debug.Log(level);
        GlobalData.IDLevelAstrology = level;
        GlobalData.ModeGame = MODE_GAME.ASTROLOGY;
        UIMainMenu.Instance.LoadingSceneController.OnShow(0);
        UIMainMenu.Instance.LoadingSceneController.gameObject.transform.SetAsLastSibling();
        StartCoroutine(FadingScene());

    }

    IEnumerator FadingScene()
    {

        // The asset bundle must be ready before the scene that uses it starts loading.
        yield return StartCoroutine(AssetBundleController.Instance.PrepareAssetBundle(0));

        var async = SceneManager.LoadSceneAsync(2);
        while (!async.isDone)
        {
            // Unity's async progress reaches 0.9 when loading finishes, so it is rescaled to 0–1;
            // 0.45 / 0.9 = 0.5.
            var progess = Mathf.Clamp01(async.progress / 0.9f);
            UIMainMenu.Instance.LoadingSceneController.Progress = progess;

            yield return null;
        }
    }

}
