/*
 * Runs the game's login screen. Start sets the time scale, plays login music, starts the looping
 * dragon tween and wires the play button. The retry entry points each show the loading panel,
 * wait, and then ask LoginManager to fetch or log in again. StartCheckNetWorkConnection polls the
 * connection once a second, and the shared count caps it at ten checks before the error panel
 * offers another round. Once connected with a game config, the screen makes sure the UI bundle is
 * downloaded and then loads scene 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UILogin : MonoBehaviour
{
	/// <summary>
	/// Instance looks up the scene object on first use, and again once the cached object has been
	/// destroyed, because Unity's == null is true for destroyed objects.
	/// </summary>
	private static UILogin _instance;

	public static UILogin Instance
	{
		get
		{
			if (UILogin._instance == null)
			{
				UILogin._instance = UnityEngine.Object.FindObjectOfType<UILogin>();
			}
			return UILogin._instance;
		}
	}

	private void Start()
	{
		// If timeScale stayed at 0, the WaitForSeconds delays below and the scaled-time dragon
		// tween would never advance.
		Time.timeScale = 1f;
		SoundController.Instance.PlayLoginMusic();
		this.AnimationDragon();
		this.BtnTouchToPlay.SetUpEvent(this.TouchToPlay, false);
		this.count = 0;
	}

	private void AnimationDragon()
	{
		// Each 30-second pass ends with a snap back to x 0 at the same height, and SetLoops(-1)
		// repeats the pass forever.
		this.goDragonMini.DOLocalMoveX(1500f, 30f, false).OnComplete(delegate
		{
			this.goDragonMini.localPosition = new Vector3(0f, this.goDragonMini.localPosition.y, 0f);
		}).SetLoops(-1);
	}

	private IEnumerator AnmationDragonFire()
	{
		// Makes a 6-second cycle: dragon_1 for 4 s, then dragon_2 for 2 s.
		for (;;)
		{
			yield return new WaitForSeconds(4f);
			this.DragonFire.AnimationState.SetAnimation(0, "dragon_2", true);
			yield return new WaitForSeconds(2f);
			this.DragonFire.AnimationState.SetAnimation(0, "dragon_1", true);
		}
	}

	public void ShowNetworkError(UnityAction actionOk, bool isShowButton = true, string text = "DISCONNECT")
	{
		this.PanelLoading.SetActive(false);
		this.PanelButton.SetActive(false);
		this.NetworkError.SetActive(true);
		// Making the panel the last sibling draws it above the other UI under the same parent.
		this.NetworkError.transform.SetAsLastSibling();
		this.txtNetWork.text = Language.GetKey(text);
		this.btnNetworkErrorOk.gameObject.SetActive(isShowButton);
		if (this.btnNetworkErrorOk != null)
		{
			this.btnNetworkErrorOk.SetUpEvent(actionOk, false);
		}
	}

	public void OntryToReFetchFireBase()
	{
		this.PanelLoading.SetActive(true);
		this.NetworkError.SetActive(false);
		base.StartCoroutine("IETryToReFetchFireBase");
	}

	public IEnumerator IETryToReFetchFireBase()
	{
		// Only StartCheckNetWorkConnection reads count, so this retry shortens that check's
		// remaining budget.
		this.count++;
		yield return new WaitForSeconds(3f);
		this.LoginManager.FetchDataAsync();
		yield break;
	}

	public void OntryToReLogin()
	{
		this.PanelLoading.SetActive(true);
		this.NetworkError.SetActive(false);
		base.StartCoroutine("IETryToReLogin");
	}

	public IEnumerator IETryToReLogin()
	{
		this.count++;
		yield return new WaitForSeconds(3f);
		this.LoginManager.DefaultLogin();
		yield break;
	}

	public void OnBtnNetworkErrorOkClick()
	{
		this.PanelLoading.SetActive(false);
		this.NetworkError.SetActive(false);
		base.StartCoroutine("StartCheckNetWorkConnection");
	}

	/// <summary>
	/// Restarts itself rather than looping. Starting from 0, the tenth failed check raises count to
	/// 10, fails count &lt; 10, resets count and shows the error panel, whose OK button starts
	/// polling again.
	/// </summary>
	public IEnumerator StartCheckNetWorkConnection()
	{
		this.count++;
		yield return new WaitForSeconds(1f);
		if (DataManager.Instance.IsConnected2Sever)
		{
			// When connected but the config is still null, polling stops without showing anything.
			if (DataManager.Instance.dataGameConfig != null)
			{
				this.ShowTouchToPlay();
			}
		}
		else
		{
			this.PanelLoading.SetActive(true);
			if (this.count < 10)
			{
				base.StartCoroutine("StartCheckNetWorkConnection");
			}
			else
			{
				this.count = 0;
				this.ShowNetworkError(this.OnBtnNetworkErrorOkClick, true, "DISCONNECT");
			}
		}
		yield break;
	}

	public void ShowTouchToPlay()
	{
		this.PanelPreLoading.SetActive(false);
		this.PanelLoading.SetActive(false);
		this.LoadingSceneController.gameObject.SetActive(false);
		this.TouchToPlay();
	}

	public void TouchToPlay()
	{
		base.StartCoroutine(this.IETouchToPlay());
	}

	private IEnumerator IETouchToPlay()
	{
		if (AssetBundleController.Instance.bundleUI == null)
		{
			// Scene 1 is loaded only after the UI bundle download coroutine has finished.
			yield return base.StartCoroutine(AssetBundleController.Instance.DownloadAssetBundleUI());
		}
		SceneManager.LoadScene(1);
		yield break;
	}

	public Text txtNetWork;

	private int count;

	public Transform goDragonMini;

	public SkeletonGraphic DragonFire;

	public GameObject PanelPreLoading;

	public GameObject Touch2Play;

	public UIButton BtnTouchToPlay;

	public LoginManager LoginManager;

	public LoadingSceneController LoadingSceneController;

	public GameObject PanelButton;

	public GameObject NetworkError;

	public UIButton btnNetworkErrorOk;

	public GameObject PanelLoading;
}
