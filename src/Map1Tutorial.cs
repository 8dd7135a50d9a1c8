/*
 * The dialog of the tutorial level. OnShowTutorial(step) shows the lines of DataTutorial's
 * TutorialText(step + 1) one at a time; a tap on the dialog shows the next line, and after the
 * last one the dialog closes and runs callback once (callers set it right after showing a step).
 * Closing also lets time run again, unless the step was shown with resumeTime false (the boss's
 * death keeps the level frozen). CountTime counts the steps shown, so the boss's entrance knows
 * whether only the first step has been seen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Map1Tutorial : MonoBehaviour
{
    public GameObject NPC;
    public Text txtDialog;
    public UIButton btnNext;

    public int CountTime;
    public Action callback;

    private List<string> DisplayText = new List<string>();
    private int textCount;
    private bool resumeTime;

    void Start()
    {
        btnNext.SetUpEvent(OnSkipTextClick, false);
    }

    public void OnShowTutorial(int step, bool resumeTime = true)
    {
        CountTime++;
        callback = null;
        this.resumeTime = resumeTime;
        gameObject.SetActive(true);
        NPC.SetActive(true);

        DisplayText = GetTutorialText(step);
        textCount = 0;
        txtDialog.text = Language.GetKey(DisplayText[textCount]);
    }

    List<string> GetTutorialText(int step)
    {
        DataTutorial data = DataManager.Instance.dataTutorial;
        switch (step)
        {
            case 0:
                return data.TutorialText1;
            case 1:
                return data.TutorialText2;
            case 2:
                return data.TutorialText3;
            case 3:
                return data.TutorialText4;
            default:
                return data.TutorialText5;
        }
    }

    public void OnSkipTextClick()
    {
        if (textCount < DisplayText.Count - 1)
        {
            textCount++;
            txtDialog.text = Language.GetKey(DisplayText[textCount]);
            return;
        }

        NPC.SetActive(false);
        gameObject.SetActive(false);
        if (resumeTime)
        {
            Time.timeScale = 1f;
        }
        if (callback != null)
        {
            Action action = callback;
            callback = null;
            action();
        }
    }
}
