/*
 * Controls a loading overlay. OnShow brings it to the front, hides the login panels and pushes it
 * onto the main menu's CurrentUI. The Progress property then moves the fill bar, the effect marker
 * and the percentage text together. Start hides the overlay.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingSceneController : MonoBehaviour
{
    public GameObject CantBack;
    private float _progress;

    public float Progress
    {
        get => _progress;
        set
        {
            effectSlider.gameObject.SetActive(true);
            // Setting 0.5 fills half the bar, moves effectSlider to x = 585 (1170 × 0.5) and
            // appends 50% to the LOADING text; the percent is truncated, so 0.999 shows 99%.
            _progress = value;
            Progressbar.fillAmount = value;
            effectSlider.localPosition = new Vector3(1170 * value, 0,0);
            txtProgress.text = Language.GetKey("LOADING") + (int) (value * 100) + "%";
        }
    }

    public Image Progressbar;

    public string TextShoW
    {
        // Write-only, and wraps the value in parentheses, so "abc" displays as "(abc)".
        set { txtShow.text = "(" + value + ")"; }
    }

    public Text txtShow;
    public Text txtProgress;

    public Transform effectSlider;

    public void OnShow(int index = int.MaxValue)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            gameObject.transform.SetAsLastSibling();
        
            if (UILogin.Instance != null) 
            {
                UILogin.Instance.PanelLoading.SetActive(false);
                UILogin.Instance.PanelButton.SetActive(false);
            }
        }

        // int.MaxValue is the default meaning no index was passed, and then the first loading
        // sprite is used.
        if (index != int.MaxValue)
        {

            if (GetComponent<Image>() != null)
            {
                GetComponent<Image>().sprite = DataManager.Instance.dataTutorial.SpritesLoading[index];

            }
        }
        else if (GetComponent<Image>() != null)
        {
            GetComponent<Image>().sprite = DataManager.Instance.dataTutorial.SpritesLoading[0];
        }

        if (UIMainMenu.Instance != null)
        {
            // This push happens on every call, even when the overlay was already active.
            UIMainMenu.Instance.CurrentUI.Push(HOME_PANEL_UI.loadingScene);
        }

    }

    public void ShowCanGoBackHere()
    {
        CantBack.SetActive(true);
    }


    public void OnHide()
    {
        gameObject.SetActive(false);
    }

    void Start()
    {
        OnHide();
    }
}
