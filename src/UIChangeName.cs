/*
 * Runs a panel where the player types a new display name. OK with empty text shows a warning for
 * one second. Otherwise the name goes to the GameSparks "UPDATE_DISPLAYNAME" event, and only a
 * response without errors stores the name locally and closes the panel. OnShow pushes the panel
 * onto the main menu's UI stack and OnHide pops it, so each show should be paired with one hide.
 */
using UnityEngine;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using DG.Tweening;
using UnityEngine.UI;

public class UIChangeName : MonoBehaviour
{
    public UIButton btnOk;
    public UIButton btnClose;
    public InputField InputField;
    public GameObject WarningText;

    void Start()
    {
        btnOk.SetUpEvent(OnBtnOkClick);
        btnClose.SetUpEvent(OnHide);
    }

    public void OnShow()
    {
        gameObject.SetActive(true);
        UIMainMenu.Instance.CurrentUI.Push(HOME_PANEL_UI.changeName);

        // The close button appears only when TutorialChap equals int.MaxValue; at any other
        // chapter the player must submit a name to leave.
        if(DataManager.Instance.TutorialChap == int.MaxValue)
        {
            btnClose.gameObject.SetActive(true);
        }
        else
        {
            btnClose.gameObject.SetActive(false);
        }
    }

    void OnBtnOkClick()
    {
        if(InputField.text == string.Empty)
        {
            WarningText.SetActive(true);
            DOVirtual.DelayedCall(1, () => WarningText.SetActive(false)); ;
        }
        else
        {
            UPDATE_DISPLAYNAME(InputField.text);
        }
    }

    void OnFinishChangeName()
    {
        // Below chapter 2, the first successful rename moves the tutorial to chapter 2 and shows
        // it; otherwise the settings panel's name label is updated instead.
        if (DataManager.Instance.TutorialChap < 2)
        {
            DataManager.Instance.TutorialChap = 2;
            UIMainMenu.Instance.uiTutorial.OnShowTutorial();
        }
        else
        {
            UIMainMenu.Instance.UISetting.txtName.text = InputField.text;
        }

        UIMainMenu.Instance.UpdatePlayerName(InputField.text);
        OnHide();
    }

    public void OnHide()
    {
        gameObject.SetActive(false);
        UIMainMenu.Instance.CurrentUI.Pop();
    }

    public void UPDATE_DISPLAYNAME(string Name)
    {
        new LogEventRequest().SetEventKey("UPDATE_DISPLAYNAME")
            .SetEventAttribute("displayName", Name)
            .Send((response) => {
                // On error only the log is written, so the panel stays open and the stored name is
                // unchanged.
                if (!response.HasErrors)
                {
                    DataManager.Instance.PlayerData.PlayerName = Name;
                    OnFinishChangeName();
                }
                else
                {
                    Debug.Log(response.Errors.JSON);
                }
            });
    }
}
