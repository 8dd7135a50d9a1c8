/*
 * Provides a base panel whose back button, wired in Start, calls OnHide. OnHide returns the
 * button, starts a fade, and for the hero panel re-requests the selected hero's details. At
 * tutorial chapter 14 or 16 it also shows a hand hint on the camp button after half a second.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UIControler : MonoBehaviour
{
    public HOME_PANEL_UI type;

    [Header("Button")]
    public UIButton btnBack;

    /// <summary>
    /// Subclasses overriding Start must call this base version, or the back button is never bound
    /// to OnHide.
    /// </summary>
    public virtual void Start()
    {
        btnBack.SetUpEvent(OnHide, 1.5f);
    }

    public virtual void OnHide()
    {
        btnBack.ReturnParent();
        Fading.Instance.SetFading(1);

        if(type == HOME_PANEL_UI.hero && DataManager.Instance.TutorialChap == 14)
        {
            UIMainMenu.Instance.uiTutorial.isShowHandOnCamp = true;
        }
        if (type == HOME_PANEL_UI.hero && DataManager.Instance.TutorialChap == 16)
        {
            UIMainMenu.Instance.uiTutorial.isShowHandOnCamp = true;
        }

        if (type == HOME_PANEL_UI.hero)
        {
            RequestData.Instance.GetDetailHeroSelect(DataManager.Instance.HeroSelected.type, true);
        }

        if (type == HOME_PANEL_UI.hero && UIMainMenu.Instance.uiTutorial.isShowHandOnCamp)
        {
            DOVirtual.DelayedCall(0.5f, () => {
                // The flag is cleared before the hint is shown, so one hide triggers the hint only
                // once.
                UIMainMenu.Instance.uiTutorial.isShowHandOnCamp = false;
                UIMainMenu.Instance.uiTutorial.ShowHandOnBtnCamp();
            });
        }
    }
}
