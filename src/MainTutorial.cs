/*
 * Runs a scripted onboarding on the home menu: a typed NPC dialogue, then a pointing hand that
 * leads the player to one button at a time. DataManager.Instance.TutorialChap picks the script,
 * and CountTime counts how often OnShowTutorial has run, so chapters 3, 15 and 17 can play two
 * different dialogues. OnSkipTextClick either finishes the line being typed, moves to the next
 * line, or ends the dialogue by handing off to a highlight method. Those methods raise PanelMask,
 * the chosen button and the hand above the rest of the menu, keep the button's old parent in
 * btnParrent, and wire uIButtonHand to that button's action. Several steps write the next
 * TutorialChap value themselves, and the last step logs a Firebase event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using Firebase.Analytics;

public class MainTutorial : MonoBehaviour
{
    /// <summary>
    /// Set to HOME_PANEL_UI.tutorial in Start.
    /// </summary>
    public HOME_PANEL_UI type;
    #region ----------------Tutorial--------------
    /// <summary>
    /// Invisible tap target that covers the hand; each highlight step gives it the highlighted
    /// button's action, so a tap on it works like a tap on the button.
    /// </summary>
    public UIButton uIButtonHand;
    public GameObject btnSkipTutorial;

    [Header("Hand")]
    public SkeletonGraphic hand;

    /// <summary>
    /// Hand positions for each step. Most are set as RectTransform.anchoredPosition; the three
    /// level positions and the start position are set as Transform.localPosition.
    /// </summary>
    public Vector3 btnCampaintPos;
    public Vector3 btnLevel1Pos;
    public Vector3 btnLevel2Pos;
    public Vector3 btnLevel3Pos;
    public Vector3 btnStartPos;
    public Vector3 BtnUnlocSlotSkill2Pos;
    public Vector3 btnBackPos;
    /// <summary>
    /// Shared state between steps: a show method stores the parent of the button it lifts here, and
    /// a hide or return method puts the button back under it. A later show overwrites it, so each
    /// button must be returned before another one is lifted.
    /// </summary>
    public Transform btnParrent;
    public Vector3 btnHeroPos;
    public Vector3 btnWeaponSlotPos;
    public Vector3 btnTapSkilltPos;
    public Vector3 btnLearSkill2Pos;
    public Vector3 btnUseSkill2Pos;
    public Vector3 btnSelectSlotUseSkill2Pos;

    [Header("NPC")]
    public GameObject NPC;
    public Text txtDialog;
    public GameObject player1;
    public GameObject player2;
    public GameObject player1Dialog;
    public GameObject player2Dialog;
    /// <summary>
    /// True while TypeText is still adding letters; OnSkipTextClick reads it to choose between
    /// finishing the line and moving to the next one.
    /// </summary>
    private bool isShowingText;
    /// <summary>
    /// Index of the current line in DisplayText. Each dialogue start resets it to 0.
    /// </summary>
    private int textCount;
    public SkeletonGraphic BlinkEyes;

    [Header("UI Change Name")]
    public UIChangeName uiChangeName;

    [Header("Button")]
    public GameObject BtnCampain;
    public GameObject BtnHero;
    public GameObject BtnSkillHero2;
    public GameObject BtnAstrology;
    public GameObject BtnHeroBack;
    public GameObject PanelMask;
    public GameObject BtnLevel1;
    public GameObject BtnLevel2;
    public GameObject BtnLevel3;
    public GameObject ItemTab;

    //Skill

    public GameObject BtnTapSkill;
    public GameObject BtnLearnSkill2;
    public GameObject BtnUseSkill2;
    public GameObject BtnSelectSlotUseSkill2;

    //Hero upgrade
    public GameObject BtnUpgradeHero;
    #endregion
    /// <summary>
    /// Incremented on every OnShowTutorial call and not reset anywhere in this class. Chapters 3,
    /// 15 and 17 play their first dialogue when it is 1 and their second when it is 2.
    /// </summary>
    public int CountTime;
    public bool isShowHandOnCamp;
    /// <summary>
    /// Localization keys for the current dialogue, taken from DataManager.Instance.dataTutorial.
    /// Each key is passed through Language.GetKey before display.
    /// </summary>
    private List<string> DisplayText = new List<string>();

    private bool firstShow = true;
    /// <summary>
    /// Subscribes to the blink animation's Complete event and hides the blink object until
    /// ShowBlinkEyes runs.
    /// </summary>
    void Start()
    {
        type = HOME_PANEL_UI.tutorial;
        BlinkEyes.AnimationState.Complete += BlinkEyesComplete;
        BlinkEyes.gameObject.SetActive(false);
    }
    #region Animation
    /// <summary>
    /// Plays "open" once, without looping. Its completion leads to BlinkEyesComplete, which then
    /// starts the tutorial.
    /// </summary>
    public void ShowBlinkEyes()
    {
        BlinkEyes.gameObject.SetActive(true);
        BlinkEyes.AnimationState.SetAnimation(0, "open", false);
    }
    /// <summary>
    /// Only the "open" animation has an effect: it hides the blink object and opens the dialogue.
    /// Other animation names are ignored.
    /// </summary>
    private void BlinkEyesComplete(TrackEntry trackEntry)
    {
        switch (trackEntry.animation.name)
        {
            case "open":               
                BlinkEyes.gameObject.SetActive(false);
                OnShowTutorial();
                break;
            default:
                break;
        }
    }

    #endregion

    /// <summary>
    /// Sets up the dialogue for the current chapter: resets textCount, picks the TutorialText list,
    /// shows one of the two speakers and its dialog box, then starts typing the first line. A
    /// chapter with no case here shows this object and still increments CountTime, but no dialogue
    /// appears.
    /// </summary>
    public void OnShowTutorial()
    {
        gameObject.SetActive(true);
        CountTime++;
        switch (DataManager.Instance.TutorialChap)
        {
            case 0:
                textCount = 0;
                gameObject.SetActive(true);
                NPC.SetActive(true);
               
                DisplayText = DataManager.Instance.dataTutorial.TutorialText1;
                ShowText(Language.GetKey(DisplayText[textCount]));
                break;
            case 1:
                textCount = 0;
                player1Dialog.SetActive(textCount % 2 == 0 ? false : true);
                player2Dialog.SetActive(textCount % 2 == 0 ? true : false);

                player1.SetActive(false);
                player2.SetActive(true);

                gameObject.SetActive(true);
                NPC.SetActive(true);
                DisplayText = DataManager.Instance.dataTutorial.TutorialText6;
                ShowText(Language.GetKey(DisplayText[textCount]));
                break;

            case 2:

                textCount = 0;
                player1.SetActive(false);
                player2.SetActive(true);
                player1Dialog.SetActive(false);
                player2Dialog.SetActive(true);

                gameObject.SetActive(true);
                NPC.SetActive(true);
                DisplayText = DataManager.Instance.dataTutorial.TutorialText7;
                // The first line of this chapter is a format string; the player name fills its {0}
                // slot. OnSkipTextClick repeats the same formatting when this line is skipped.
                ShowText(string.Format(Language.GetKey(DisplayText[0]), DataManager.Instance.GetPlayerName()));


                break;
            // The first visit to chapter 3 plays TutorialText10 and the second plays
            // TutorialText11. From the third visit on, nothing is shown.
            case 3:
                if (CountTime == 1)
                {
                    textCount = 0;
                    gameObject.SetActive(true);
                    NPC.SetActive(true);

                    player2.SetActive(true);
                    player1.SetActive(false);
                    player2Dialog.SetActive(true);
                    player1Dialog.SetActive(false);
                    DisplayText = DataManager.Instance.dataTutorial.TutorialText10;
                    ShowText(Language.GetKey(DisplayText[textCount]));

                }
                else if (CountTime == 2)
                {
                    textCount = 0;
                    gameObject.SetActive(true);
                    NPC.SetActive(true);
                    DisplayText = DataManager.Instance.dataTutorial.TutorialText11;
                    ShowText(Language.GetKey(DisplayText[textCount]));

                }
                break;
            // Same two-visit pattern as chapter 3, using TutorialText12 and then TutorialText13.
            case 15:
                if (CountTime == 1)
                {
                    textCount = 0;
                    gameObject.SetActive(true);
                    NPC.SetActive(true);
                    player2.SetActive(true);
                    player1.SetActive(false);
                    player2Dialog.SetActive(true);
                    player1Dialog.SetActive(false);

                    DisplayText = DataManager.Instance.dataTutorial.TutorialText12;
                    ShowText(Language.GetKey(DisplayText[textCount]));

                }
                else if (CountTime == 2)
                {
                    textCount = 0;
                    gameObject.SetActive(true);
                    NPC.SetActive(true);

                    DisplayText = DataManager.Instance.dataTutorial.TutorialText13;
                    ShowText(Language.GetKey(DisplayText[textCount]));

                }
                break;
            // Both of chapter 17's dialogues use a first line formatted with the player name. Two
            // separate ifs are used, but CountTime can only match one of them.
            case 17:
                if (CountTime == 1)
                {
                    textCount = 0;
                    player2.SetActive(true);
                    player1.SetActive(false);
                    player2Dialog.SetActive(true);
                    player1Dialog.SetActive(false);

                    gameObject.SetActive(true);
                    NPC.SetActive(true);

                    DisplayText = DataManager.Instance.dataTutorial.TutorialText14;
                    ShowText(string.Format(Language.GetKey(DisplayText[0]), DataManager.Instance.GetPlayerName()));

                }

                if (CountTime == 2)
                {
                    textCount = 0;
                    player2.SetActive(true);
                    player1.SetActive(false);
                    player2Dialog.SetActive(true);
                    player1Dialog.SetActive(false);

                    gameObject.SetActive(true);
                    NPC.SetActive(true);

                    DisplayText = DataManager.Instance.dataTutorial.TutorialText16;
                    ShowText(string.Format(Language.GetKey(DisplayText[0]), DataManager.Instance.GetPlayerName()));

                }
                break;
            // Hides PanelMask before the last dialogue plays. This chapter ends by highlighting
            // the use-skill button.
            case 18:
                textCount = 0;
                PanelMask.SetActive(false);
                player2.SetActive(true);
                player1.SetActive(false);
                player2Dialog.SetActive(true);
                player1Dialog.SetActive(false);

                gameObject.SetActive(true);
                NPC.SetActive(true);

                DisplayText = DataManager.Instance.dataTutorial.TutorialText15;
                ShowText(string.Format(Language.GetKey(DisplayText[0]), DataManager.Instance.GetPlayerName()));



                break;
        }
    }

    public void OnBtnSkipTutorialClick()
    {

    }

    /// <summary>
    /// Gives the hand's tap target a new action. Passing nothing clears it.
    /// </summary>
    public void SetUIHandAction(UnityEngine.Events.UnityAction action = null)
    {
        uIButtonHand.SetUpEvent(action);
    }
    #region Tutorial Text
    /// <summary>
    /// Clears the text box before typing starts, so the typed line replaces the old one instead of
    /// adding to it.
    /// </summary>
    public void ShowText(string txt)
    {
        txtDialog.text = string.Empty;
        StartCoroutine(TypeText(txt));
    }

    /// <summary>
    /// Adds one character per frame, because yield return 0 waits a single frame. A 40-character
    /// line therefore takes 40 frames. The flag is cleared only when the loop ends normally.
    /// </summary>
    IEnumerator TypeText(string message)
    {
        isShowingText = true;
        foreach (char letter in message.ToCharArray())
        {
            txtDialog.text += letter;
            yield return 0;
        }
        isShowingText = false;
    }

    /// <summary>
    /// Each tap does one of three things: it finishes the line being typed, advances to the next
    /// line, or, after the last line, closes the NPC and starts the chapter's next step.
    /// </summary>
    public void OnSkipTextClick()
    {
        if (isShowingText)
        {
            // Stops the typing coroutine, then writes the whole line at once. StopAllCoroutines
            // also stops any other coroutine this component has started.
            StopAllCoroutines();
            isShowingText = false;

            if ((DataManager.Instance.TutorialChap == 2 || DataManager.Instance.TutorialChap == 17 || DataManager.Instance.TutorialChap == 18) && textCount == 0)
            {
                txtDialog.text = string.Format(Language.GetKey(DisplayText[0]), DataManager.Instance.GetPlayerName());
            }
            else
            {
                txtDialog.text = Language.GetKey(DisplayText[textCount]);

            }
        }
        else if (textCount < DisplayText.Count - 1)
        {
            textCount++;
            if (CountTime == 1 && textCount >= 1 && DataManager.Instance.TutorialChap == 1)
            {
                player1.SetActive(true);

                player1Dialog.SetActive(textCount % 2 == 0 ? false : true);
                player2Dialog.SetActive(textCount % 2 == 0 ? true : false);
            }
            if (DataManager.Instance.TutorialChap == 2)
            {
                if (textCount == 2)
                {
                    player1.SetActive(true);
                    player1Dialog.SetActive(true);
                    player2Dialog.SetActive(false);
                }
                else if (textCount == 3)
                {
                    player1Dialog.SetActive(false);
                    player2Dialog.SetActive(true);
                }
            }
            ShowText(Language.GetKey(DisplayText[textCount]));

        }
        else
        {
            // All lines have been shown. Each chapter check below, when it matches, hides the NPC
            // and starts the next step.
            Debug.Log(textCount);
            if (DataManager.Instance.TutorialChap == 1)
            {
                NPC.SetActive(false);
                uiChangeName.OnShow();
            }

            if (DataManager.Instance.TutorialChap == 2)
            {
                NPC.SetActive(false);

                ShowHandOnBtnCamp();

            }

            if (DataManager.Instance.TutorialChap == 3 && CountTime == 1)
            {
                NPC.SetActive(false);
                ShowHandOnBtnHero();

            }
            if (DataManager.Instance.TutorialChap == 3 && CountTime == 2)
            {
                NPC.SetActive(false);
                ShowHandOnWeaponSlot();

            }
            if (DataManager.Instance.TutorialChap == 15 && CountTime == 1)
            {
                NPC.SetActive(false);
                ShowHandOnBtnHero();
            }
            if (DataManager.Instance.TutorialChap == 15 && CountTime == 2)
            {
                NPC.SetActive(false);
                // The hand is placed at a fixed anchored position and takes the upgrade button's
                // action. This branch neither raises the mask nor moves the button. It then moves
                // TutorialChap on to 16.
                SHowHandOnPotision(new Vector3(867, -351, 0));
                uIButtonHand.SetUpEvent(BtnUpgradeHero.GetComponent<UIButton>().GetAction());

                DataManager.Instance.TutorialChap = 16;

            }

            //Skill

            if (DataManager.Instance.TutorialChap == 17 && CountTime == 1)
            {
                NPC.SetActive(false);
                ShowHandOnBtnHero();

            }

            if (DataManager.Instance.TutorialChap == 17 && CountTime == 2)
            {
                NPC.SetActive(false);
                ShowTutorialOnTapSkill();
            }

            if (DataManager.Instance.TutorialChap == 18)
            {
                NPC.SetActive(false);
                ShowTutorialOnUseSkill2();
            }
        }
    }
    #endregion
    /// <summary>
    /// Last step: puts the slot button back under btnParrent at sibling index 1, hides the mask and
    /// hand, sets TutorialChap to 19 and logs the finish_tutorial analytics event.
    /// </summary>
    public void HideTutorialOnBtnPickSlotSkill()
    {
        DataManager.Instance.TutorialChap = 19;
        BtnSelectSlotUseSkill2.transform.SetParent(btnParrent);
        BtnSelectSlotUseSkill2.transform.SetSiblingIndex(1);
        PanelMask.SetActive(false);
        hand.gameObject.SetActive(false);
        FirebaseAnalytics.LogEvent("finish_tutorial", "number", 1);
    }
    #region Tutorial Hand

    /// <summary>
    /// First returns BtnTapSkill to the last stored btnParrent, then runs the usual lift sequence.
    /// Because SetParent adds a child as the last sibling, the order of calls sets the drawing
    /// order: the mask is moved up first, then the button above it, and the hand is brought to the
    /// top last.
    /// </summary>
    public void ShowTutorialOnTapSkill()
    {
        BtnTapSkill.transform.SetParent(btnParrent);
        hand.gameObject.SetActive(true);
        hand.gameObject.GetComponent<RectTransform>().anchoredPosition = btnTapSkilltPos;
        hand.gameObject.transform.SetParent(this.gameObject.transform.parent);
        PanelMask.SetActive(true);
        PanelMask.transform.SetAsLastSibling();
        PanelMask.transform.SetParent(this.gameObject.transform.parent);
        BtnTapSkill.transform.SetAsLastSibling();
        // The parent is saved before the button is moved, so a later hide or return step can put
        // it back.
        btnParrent = BtnTapSkill.transform.parent;

        BtnTapSkill.transform.SetParent(this.gameObject.transform.parent);
        hand.gameObject.transform.SetAsLastSibling();
        isShowHandOnCamp = true;
        uIButtonHand.SetUpEvent(BtnTapSkill.GetComponent<UIButton>().GetAction());
        
    }
    /// <summary>
    /// Lifts the hero button above the mask, points the hand at it, and routes hand taps to the
    /// button's action. HideTutorialOnBtnHero reverses this.
    /// </summary>
    public void ShowHandOnBtnHero()
    {
        hand.gameObject.SetActive(true);
        hand.gameObject.GetComponent<RectTransform>().anchoredPosition = btnHeroPos;
        hand.gameObject.transform.SetParent(this.gameObject.transform.parent);
        PanelMask.SetActive(true);
        PanelMask.transform.SetAsLastSibling();
        PanelMask.transform.SetParent(this.gameObject.transform.parent);
        BtnHero.transform.SetAsLastSibling();
        btnParrent = BtnHero.transform.parent;

        BtnHero.transform.SetParent(this.gameObject.transform.parent);
        hand.gameObject.transform.SetAsLastSibling();
        uIButtonHand.SetUpEvent(BtnHero.GetComponent<UIButton>().GetAction());

    }
    /// <summary>
    /// Same lift sequence for the campaign button. It does not write btnParrent, so the value from
    /// an earlier step stays there.
    /// </summary>
    public void ShowHandOnBtnCamp()
    {
        hand.gameObject.SetActive(true);
        hand.gameObject.GetComponent<RectTransform>().anchoredPosition = btnCampaintPos;
        hand.gameObject.transform.SetParent(this.gameObject.transform.parent);
        PanelMask.SetActive(true);
        PanelMask.transform.SetAsLastSibling();
        PanelMask.transform.SetParent(this.gameObject.transform.parent);
        BtnCampain.transform.SetAsLastSibling();

        BtnCampain.transform.SetParent(this.gameObject.transform.parent);
        hand.gameObject.transform.SetAsLastSibling();
        uIButtonHand.SetUpEvent(BtnCampain.GetComponent<UIButton>().GetAction());
        
    }

    /// <summary>
    /// Clears the mask, the hand and the tap action, then calls OnShowTutorial again. The extra
    /// call also increments CountTime, which is how two-part chapters reach their second dialogue.
    /// </summary>
    public void HideTutorialOnBtnUpgradeSkillHero()
    {
        PanelMask.SetActive(false);
        hand.gameObject.SetActive(false);
        uIButtonHand.SetUpEvent(null);
        OnShowTutorial();
    }
    /// <summary>
    /// Clears the mask, the hand and the tap action without starting another dialogue.
    /// </summary>
    public void HideBtnUpgradeSkillHeroYes()
    {
        PanelMask.SetActive(false);
        hand.gameObject.SetActive(false);
        uIButtonHand.SetUpEvent(null);
    }

    public void HideHand()
    {
        PanelMask.SetActive(false);
        hand.gameObject.SetActive(false);
        uIButtonHand.SetUpEvent(null);
    }

    /// <summary>
    /// Returns the hero button to its saved parent before hiding the hand, so btnParrent must still
    /// hold the value saved by ShowHandOnBtnHero.
    /// </summary>
    public void HideTutorialOnBtnHero()
    {
        
        PanelMask.SetActive(false);
        BtnHero.transform.SetParent(btnParrent);
            hand.gameObject.SetActive(false);
            uIButtonHand.SetUpEvent(null);
    }
    /// <summary>
    /// Raises the mask, lifts level 1 above it with its old parent saved, and places the hand using
    /// localPosition. ShowTutorialOnSTartBtn later puts the button back.
    /// </summary>
    public void ShowTutorialOnSelectMap1()
    {
        PanelMask.SetActive(true);
        PanelMask.transform.SetAsLastSibling();
        PanelMask.transform.SetParent(this.gameObject.transform.parent);
        hand.gameObject.SetActive(true);

        btnParrent = BtnLevel1.transform.parent;
        BtnLevel1.transform.SetParent(this.gameObject.transform.parent);

        BtnLevel1.transform.SetAsLastSibling();
        hand.gameObject.transform.localPosition =btnLevel1Pos;
        hand.gameObject.transform.SetAsLastSibling();
        uIButtonHand.SetUpEvent(BtnLevel1.GetComponent<UIButton>().GetAction());
    }
    /// <summary>
    /// Same as ShowTutorialOnSelectMap1, for level 2.
    /// </summary>
    public void ShowTutorialOnSelectMap2()
    {
        PanelMask.SetActive(true);
        PanelMask.transform.SetAsLastSibling();
        PanelMask.transform.SetParent(this.gameObject.transform.parent);
        hand.gameObject.SetActive(true);
        btnParrent = BtnLevel2.transform.parent;
        BtnLevel2.transform.SetParent(this.gameObject.transform.parent);

        BtnLevel2.transform.SetAsLastSibling();
        hand.gameObject.transform.localPosition = btnLevel2Pos;
        hand.gameObject.transform.SetAsLastSibling();
        uIButtonHand.SetUpEvent(BtnLevel2.GetComponent<UIButton>().GetAction());
    }
    /// <summary>
    /// Same as ShowTutorialOnSelectMap1, for level 3.
    /// </summary>
    public void ShowTutorialOnSelectMap3()
    {
        PanelMask.SetActive(true);
        PanelMask.transform.SetAsLastSibling();
        PanelMask.transform.SetParent(this.gameObject.transform.parent);
        hand.gameObject.SetActive(true);

        btnParrent = BtnLevel3.transform.parent;
        BtnLevel3.transform.SetParent(this.gameObject.transform.parent);

        BtnLevel3.transform.SetAsLastSibling();
        hand.gameObject.transform.localPosition = btnLevel3Pos;
        hand.gameObject.transform.SetAsLastSibling();
        uIButtonHand.SetUpEvent(BtnLevel3.GetComponent<UIButton>().GetAction());
    }
    /// <summary>
    /// Lifts the hero screen's back button above the mask and routes hand taps to its action.
    /// </summary>
    public void ShowTutorialOnBackBtn()
    {
        hand.gameObject.SetActive(true);
        hand.gameObject.GetComponent<RectTransform>().anchoredPosition = btnBackPos;
        hand.gameObject.transform.SetParent(this.gameObject.transform.parent);
        PanelMask.SetActive(true);
        PanelMask.transform.SetAsLastSibling();
        PanelMask.transform.SetParent(this.gameObject.transform.parent);
        BtnHeroBack.transform.SetAsLastSibling();
        btnParrent = BtnHeroBack.transform.parent;

        BtnHeroBack.transform.SetParent(this.gameObject.transform.parent);
        hand.gameObject.transform.SetAsLastSibling();
        isShowHandOnCamp = true;
        uIButtonHand.SetUpEvent(BtnHeroBack.GetComponent<UIButton>().GetAction());
    }

    /// <summary>
    /// The hand's action comes from the SkillOption's buttonInfo, not from a UIButton on the object
    /// itself.
    /// </summary>
    public void ShowTutorialOnUnockSkill2()
    {
        hand.gameObject.SetActive(true);
        hand.gameObject.GetComponent<RectTransform>().anchoredPosition = BtnUnlocSlotSkill2Pos;
        hand.gameObject.transform.SetParent(this.gameObject.transform.parent);
        PanelMask.SetActive(true);
        PanelMask.transform.SetAsLastSibling();
        PanelMask.transform.SetParent(this.gameObject.transform.parent);
        BtnSkillHero2.transform.SetAsLastSibling();
        btnParrent = BtnSkillHero2.transform.parent;

        BtnSkillHero2.transform.SetParent(this.gameObject.transform.parent);
        hand.gameObject.transform.SetAsLastSibling();
        uIButtonHand.SetUpEvent(BtnSkillHero2.GetComponent<SkillOption>().buttonInfo.GetAction());
    }
    /// <summary>
    /// Puts the skill button back under btnParrent at sibling index 1. This only works before
    /// btnParrent is overwritten by another step.
    /// </summary>
    public void ReturnBackBtnSkillHero2()
    {
        BtnSkillHero2.transform.SetParent(btnParrent);
        BtnSkillHero2.transform.SetSiblingIndex(1);
    }
    /// <summary>
    /// The skill button is returned first, while btnParrent still holds its parent; the learn
    /// button's parent then replaces it. This step also sets TutorialChap to 18 before that
    /// chapter's dialogue plays.
    /// </summary>
    public void ShowTutorialOnLearnSkill2()
    {
        ReturnBackBtnSkillHero2();

        hand.gameObject.SetActive(true);
        hand.gameObject.GetComponent<RectTransform>().anchoredPosition = btnLearSkill2Pos;
        hand.gameObject.transform.SetParent(this.gameObject.transform.parent);
        PanelMask.SetActive(true);
        PanelMask.transform.SetAsLastSibling();
        PanelMask.transform.SetParent(this.gameObject.transform.parent);
        BtnLearnSkill2.transform.SetAsLastSibling();
        btnParrent = BtnLearnSkill2.transform.parent;

        BtnLearnSkill2.transform.SetParent(this.gameObject.transform.parent);
        hand.gameObject.transform.SetAsLastSibling();
        uIButtonHand.SetUpEvent(BtnLearnSkill2.GetComponent<UIButton>().GetAction());
        DataManager.Instance.TutorialChap = 18;
    }
    /// <summary>
    /// Called after chapter 18's dialogue ends, to highlight the use-skill button.
    /// </summary>
    public void ShowTutorialOnUseSkill2()
    {
        hand.gameObject.SetActive(true);
        hand.gameObject.GetComponent<RectTransform>().anchoredPosition = btnUseSkill2Pos;
        hand.gameObject.transform.SetParent(this.gameObject.transform.parent);
        PanelMask.SetActive(true);
        PanelMask.transform.SetAsLastSibling();
        PanelMask.transform.SetParent(this.gameObject.transform.parent);
        BtnUseSkill2.transform.SetAsLastSibling();
        btnParrent = BtnUseSkill2.transform.parent;

        BtnUseSkill2.transform.SetParent(this.gameObject.transform.parent);
        hand.gameObject.transform.SetAsLastSibling();
        uIButtonHand.SetUpEvent(BtnUseSkill2.GetComponent<UIButton>().GetAction());
    }
    /// <summary>
    /// The tap action comes from the SkillSlot's iconAdd button. HideTutorialOnBtnPickSlotSkill
    /// returns this button afterwards.
    /// </summary>
    public void ShowTutorialOnSelectSlotUseSkill2()
    {
        hand.gameObject.SetActive(true);
        hand.gameObject.GetComponent<RectTransform>().anchoredPosition = btnSelectSlotUseSkill2Pos;
        hand.gameObject.transform.SetParent(this.gameObject.transform.parent);
        PanelMask.SetActive(true);
        PanelMask.transform.SetAsLastSibling();
        PanelMask.transform.SetParent(this.gameObject.transform.parent);
        BtnSelectSlotUseSkill2.transform.SetAsLastSibling();
        btnParrent = BtnSelectSlotUseSkill2.transform.parent;

        BtnSelectSlotUseSkill2.transform.SetParent(this.gameObject.transform.parent);
        hand.gameObject.transform.SetAsLastSibling();
        uIButtonHand.SetUpEvent(BtnSelectSlotUseSkill2.GetComponent<SkillSlot>().iconAdd.GetAction());
    }
    /// <summary>
    /// Only moves the hand: the mask is not raised, no action is wired, and TutorialChap is set to
    /// 14.
    /// </summary>
    public void ShowHandOnWeaponSlot()
    {
        hand.gameObject.SetActive(true);
        hand.gameObject.GetComponent<RectTransform>().anchoredPosition = btnWeaponSlotPos;
        hand.gameObject.transform.SetParent(this.gameObject.transform.parent);

        DataManager.Instance.TutorialChap = 14;

    }
    /// <summary>
    /// Shows the hand at any anchored position without touching the mask or any button.
    /// </summary>
    public void SHowHandOnPotision(Vector3 pos)
    {
        hand.gameObject.SetActive(true);
        hand.gameObject.GetComponent<RectTransform>().anchoredPosition = pos;
        hand.gameObject.transform.SetParent(this.gameObject.transform.parent);
    }


    /// <summary>
    /// Puts back the level button for the current chapter at a fixed index: index 0 for chapter 0,
    /// 1 for chapter 2 and 2 for chapter 6. It then brings the level-detail panel to the top and
    /// places the hand over its start button, above that panel.
    /// </summary>
    public void ShowTutorialOnSTartBtn()
    {
        if (DataManager.Instance.TutorialChap == 0)
        {
            BtnLevel1.transform.parent = btnParrent;
            BtnLevel1.transform.SetAsFirstSibling();
        }
        else if (DataManager.Instance.TutorialChap == 2)
        {
            BtnLevel2.transform.parent = btnParrent;
            BtnLevel2.transform.SetSiblingIndex(1);
        }
        else if (DataManager.Instance.TutorialChap == 6)
        {
            BtnLevel3.transform.parent = btnParrent;
            BtnLevel3.transform.SetSiblingIndex(2);
        }
        UIMainMenu.Instance.uiLevelDetail.gameObject.transform.SetAsLastSibling();
        hand.gameObject.transform.localPosition = btnStartPos;
        hand.gameObject.transform.SetAsLastSibling();
    }

    /// <summary>
    /// Hides BtnLevel1 along with the hand and the mask, and clears the hand's tap action.
    /// </summary>
    public void HideTutorialOnSelectMap()
    {
        BtnLevel1.SetActive(false);
        hand.gameObject.SetActive(false);
        PanelMask.SetActive(false);
        uIButtonHand.SetUpEvent(null);

    }


    #endregion
}
