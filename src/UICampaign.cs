/*
 * Runs the campaign screen panel. It holds the sprites and chapter markers that map buttons read,
 * and it loads a chosen map. LoadMap records the map as selected, sets campaign mode, shows the
 * loading screen and runs FadingScene. FadingScene prepares the map's asset bundle, then loads
 * scene index 2 asynchronously and passes its progress to the loading screen. UpdateTabChapter
 * sets the chapter title and highlights one chapter marker.
 */
using UnityEngine;
using System.Collections;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine.UI;
using SimpleJSON;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using DG.Tweening;

public class UICampaign : UIControler 
{
	public static UICampaign Instance {
		get;
		private set;
	}

	public GameObject LoadingBar;
	public GameObject prefabCampNumber;
	public Text LoadingText;
	public Image Progressbar;
    public Transform effectSlider;
    public Sprite StarOn;
    public Sprite StarOff;
    public Sprite enemyOn;
    public Sprite enemyOff;
    public Sprite bossOn;
    public Sprite bossOff;

    public Text StarGift;
    public Text txtChapterName;

    public List<GameObject> listHoverPosChapter;
    public List<GameObject> listActivePosChapter;
    public List<GameObject> View;



    public void Awake()
    {
        // Assigned unconditionally, so the last UICampaign to run Awake is the one kept.
        Instance = this;
        type = HOME_PANEL_UI.campaign;
    }

	public override void Start ()
    {
        base.Start();
    }

    public override void OnHide()
    {
        
        base.OnHide();
    }

    public void LoadMap(int mapIndex)
    {
        // When TutorialChap is 0, the tutorial step shown on map selection is hidden.
        if (DataManager.Instance.TutorialChap == 0)
        {
            UIMainMenu.Instance.uiTutorial.HideTutorialOnSelectMap();
        }
        GameManager.Instance.CurrentSelectedMap = mapIndex;
        GlobalData.ModeGame = MODE_GAME.CAMPAIGN;
        UIMainMenu.Instance.LoadingSceneController.OnShow(ToolsHelper.GetMapChapter(mapIndex));
        UIMainMenu.Instance.LoadingSceneController.gameObject.transform.SetAsLastSibling();
        // Load scene here and get percent loaded
        StartCoroutine(FadingScene(mapIndex));
    }

    IEnumerator FadingScene( int mapIndex)
    {
        yield return StartCoroutine(AssetBundleController.Instance.PrepareAssetBundle(mapIndex));

        AsyncOperation async = SceneManager.LoadSceneAsync(2);
        // If the loading screen already reports 1, the loop is skipped and progress is never
        // updated.
        if(UIMainMenu.Instance.LoadingSceneController.Progress != 1)
        {
            while (!async.isDone)
            {
                // Unity's async progress stops at 0.9 until the scene activates, so dividing by
                // 0.9 maps it to 0..1. For example, 0.45 shows as 0.5.
                float progess = Mathf.Clamp01(async.progress / 0.9f);
                UIMainMenu.Instance.LoadingSceneController.Progress = progess;
                yield return null;
            }
        }        
    }

    public void UpdateTabChapter (int Chapter)
    {
        // Chapter 4 gets fixed text instead of a localized key.
        if (Chapter == 4)
        {
            txtChapterName.text = "Cooming Soon";
        }
        else
            txtChapterName.text = Language.GetKey("CHAPTER_NAME_" + Chapter);

        for (int i = 0; i < listHoverPosChapter.Count; i++)
        {
            // Chapters are 1-based and markers are 0-based, so Chapter 2 highlights index 1 only.
            // A chapter outside the list highlights no marker.
            if (i == Chapter - 1)
            {
                listHoverPosChapter[i].SetActive(true);
            }
            else
                listHoverPosChapter[i].SetActive(false);
        }
    }

}
