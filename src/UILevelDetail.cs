/*
 * Shows the level-detail popup. SetupData fills it for a map index with the chapter background,
 * localized name and description, stamina cost, and pooled icons for enemies, drops, and either
 * first-clear or basic bonus rewards. When connected, pressing start requests hero details and
 * sends the negative stamina cost to GameSparks. On success it loads the map through
 * UICampaign.LoadMap and subtracts the cost from local Energy. isBtnStartClick blocks repeated
 * presses until an error response clears it. SetupData pushes levelDetail onto UIMainMenu's
 * CurrentUI stack and OnHide pops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

public class UILevelDetail : MonoBehaviour
{
    public GameObject LevelDetailItem;
    public UIButton BtnStart;
    public UIButton BtnClose;

    public Text ChaperName;
    public Text LevelName;
    public Text LevelDescriptionLevelName;
    public Text TxtStaminaCost;

    public Image BgPopupDetail;

    public GameObject ListMonsterContain;
    public GameObject ListDropItemContain;
    public GameObject ListBonusItemContain;

    /// <summary>
    /// Map index and stamina cost stored by SetupData. OnBtnStart and the response callback read
    /// them.
    /// </summary>
    private int Level;
    private int Stamina;
    /// <summary>
    /// Set when a start request is sent. It is cleared in Start and only otherwise on an error
    /// response, so after a success further presses are ignored.
    /// </summary>
    public bool isBtnStartClick = false;
    void Start()
    {
        BtnStart.SetUpEvent(OnBtnStart, false);
        BtnClose.SetUpEvent(OnHide, false);
        isBtnStartClick = false;
    }
    /// <summary>
    /// A coroutine, but all its work runs before the single yield, so it finishes in its first
    /// step.
    /// </summary>
    public IEnumerator SetupData(int Level)
    {
        // This push is matched by the Pop in OnHide.
        UIMainMenu.Instance.CurrentUI.Push(HOME_PANEL_UI.levelDetail);
        this.Level = Level;
        this.Stamina = DataManager.Instance.ListDataMap[Level].Stamina;
        this.gameObject.SetActive(true);
        // The background sprite name comes from the chapter; for example, chapter 2 loads
        // "paper_chap2".
        BgPopupDetail.sprite = AssetBundleController.Instance.LoadFromBundleUI("paper_chap" + DataManager.Instance.ListDataMap[Level].Chapter);
        ChaperName.text = Language.GetKey("CHAPTER_NAME_" + DataManager.Instance.ListDataMap[Level].Chapter);
        // Text keys use 1-based level numbers, so index 0 reads "lv1_NAME" and "lv1_DES".
        LevelName.text = Language.GetKey("lv" + (Level+1) + "_NAME");
        LevelDescriptionLevelName.text = Language.GetKey("lv" + (Level + 1) + "_DES");
        TxtStaminaCost.text = DataManager.Instance.ListDataMap[Level].Stamina.ToString();

        // Removes icons left from an earlier opening before spawning new ones.
        ClearAllOldItem();
        for (int i = 0; i < DataManager.Instance.ListDataMap[Level].typesEnemy.Count; i++)
        {
            // Enemy icons have their frame Image and tooltip disabled. The child image takes the
            // "icons_" sprite for the enemy type.
            GameObject levelDetailItem = SmartPool.Instance.Spawn(LevelDetailItem, Vector3.zero, Quaternion.identity);
            levelDetailItem.transform.SetParent(ListMonsterContain.transform);
            levelDetailItem.transform.localPosition = Vector3.zero;
            levelDetailItem.transform.localScale = Vector3.one;
            levelDetailItem.GetComponent<Image>().enabled = false;
            levelDetailItem.transform.GetChild(0).GetComponent<Image>().sprite = AssetBundleController.Instance.LoadFromBundleItem("icons_" + DataManager.Instance.ListDataMap[Level].typesEnemy[i]);
            levelDetailItem.GetComponentInChildren<ToolTipItem>().enabled = false;

        }
        for (int j = 0; j < DataManager.Instance.ListDataMap[Level].ListDropItem.Count; j++)
        {
            // Drops of the seven types listed in CanShowOnLevelDetail are skipped. Every other
            // drop gets its frame, an "items_" sprite and a tooltip set up for its type.
            if (CanShowOnLevelDetail(DataManager.Instance.ListDataMap[Level].ListDropItem[j].ItemType))
            {
                GameObject dropItem = SmartPool.Instance.Spawn(LevelDetailItem, Vector3.zero, Quaternion.identity);
                dropItem.transform.SetParent(ListDropItemContain.transform);
                dropItem.transform.localPosition = Vector3.zero;
                dropItem.transform.localScale = Vector3.one;
                dropItem.GetComponent<Image>().enabled = true;
                dropItem.transform.GetChild(0).GetComponent<Image>().sprite = AssetBundleController.Instance.LoadFromBundleItem("items_" + DataManager.Instance.ListDataMap[Level].ListDropItem[j].ItemType);
                dropItem.GetComponentInChildren<ToolTipItem>().enabled = true;
                dropItem.GetComponentInChildren<ToolTipItem>().SetupData(DataManager.Instance.ListDataMap[Level].ListDropItem[j].ItemType);
            }


        }
        // An isWin of 0 shows the first-clear bonuses; any other value shows the basic bonuses.
        if (DataManager.Instance.ListDataMap[Level].isWin == 0)
        {
            for (int a = 0; a < DataManager.Instance.ListDataMap[Level].ListFirstBonusItem.Count; a++)
            {

                GameObject firstBonusItem = SmartPool.Instance.Spawn(LevelDetailItem, Vector3.zero, Quaternion.identity);
                firstBonusItem.transform.SetParent(ListBonusItemContain.transform);
                firstBonusItem.transform.localPosition = Vector3.zero;
                firstBonusItem.transform.localScale = Vector3.one;
                firstBonusItem.GetComponent<Image>().enabled = true;
                firstBonusItem.transform.GetChild(0).GetComponent<Image>().sprite = AssetBundleController.Instance.LoadFromBundleItem("items_" + DataManager.Instance.ListDataMap[Level].ListFirstBonusItem[a].ItemType);
                firstBonusItem.GetComponentInChildren<ToolTipItem>().enabled = true;
                firstBonusItem.GetComponentInChildren<ToolTipItem>().SetupData(DataManager.Instance.ListDataMap[Level].ListFirstBonusItem[a].ItemType);
            }
        }
        else
        {
            for (int b = 0; b < DataManager.Instance.ListDataMap[Level].ListBonusBasicItem.Count; b++)
            {
                GameObject bonusItem = SmartPool.Instance.Spawn(LevelDetailItem, Vector3.zero, Quaternion.identity);
                bonusItem.transform.SetParent(ListBonusItemContain.transform);
                bonusItem.transform.localPosition = Vector3.zero;
                bonusItem.transform.localScale = Vector3.one;
                bonusItem.GetComponent<Image>().enabled = true;
                bonusItem.transform.GetChild(0).GetComponent<Image>().sprite = AssetBundleController.Instance.LoadFromBundleItem("items_" + DataManager.Instance.ListDataMap[Level].ListBonusBasicItem[b].ItemType);
                bonusItem.GetComponentInChildren<ToolTipItem>().enabled = true;
                bonusItem.GetComponentInChildren<ToolTipItem>().SetupData(DataManager.Instance.ListDataMap[Level].ListBonusBasicItem[b].ItemType);
            }
        }
        // In tutorial steps 0, 2, 14 and 16, the start-button tutorial appears and the close
        // button is hidden, leaving start as the only way out.
        if(DataManager.Instance.TutorialChap == 0 || DataManager.Instance.TutorialChap == 2 || DataManager.Instance.TutorialChap ==14 ||DataManager.Instance.TutorialChap == 16)
        {
            UIMainMenu.Instance.uiTutorial.ShowTutorialOnSTartBtn();
            BtnClose.gameObject.SetActive(false);
        }
        EnemyCamp.ClearALlCamp();

        yield return null;
    }

    /// <summary>
    /// Returns false only for the seven listed type strings, compared exactly. Every other type is
    /// shown.
    /// </summary>
    bool CanShowOnLevelDetail(string type)
    {
        if (type == "mana1" || type == "mana2" || type == "mana3" || type == "mau1" || type == "mau2" || type == "mau3" || type == "gold")
            return false;
        return true;
    }

    public void OnHide()
    {
        // While TutorialChap is 0, closing does nothing and the popup stays open.
        if (DataManager.Instance.TutorialChap != 0)
        {
            ClearAllOldItem();
            this.gameObject.SetActive(false);
            UIMainMenu.Instance.CurrentUI.Pop();
        }
    }

    private void OnBtnStart()
    {
        // Ignores presses while a start request has been sent and not yet failed.
        if (!isBtnStartClick)
        {
            if (!DataManager.Instance.IsConnected2Sever)
            {
                UIMainMenu.Instance.PanelLoading.SetActive(false);
                UIMainMenu.Instance.ShowDialogOk(Language.GetKey("DISCONNECT"), UIMainMenu.Instance.ReloadScene);
            }
            else
            {
                RequestData.Instance.GetDetailHeroSelect(DataManager.Instance.HeroUsed.type, true);
                // Sends the cost as a negative change, so a cost of 6 sends -6. Local Energy
                // changes only in the success callback.
                UpdateStamina(-Stamina, Level);
                isBtnStartClick = true;
                Firebase.Analytics.FirebaseAnalytics.LogEvent("Level_" + Level, "number", 1);
            }
        }
    }

    public void UpdateStamina(int staminaChange, int mapIndex)
    {
        new LogEventRequest().SetEventKey("UPDATE_STAMINA")
                                             .SetEventAttribute("stamina", staminaChange)
                                             .SetEventAttribute("autoIncrease", 0)
                                             .Send((response) =>
                                             {
                                                 if (!response.HasErrors)
                                                 {

                                                     // On success, an Unlock map is loaded and local
                                                     // Energy drops by Stamina. For example, 30 energy
                                                     // with a cost of 6 leaves 24.
                                                     if (DataManager.Instance.ListDataMap[mapIndex].MapStatus == MapStatus.Unlock)
                                                     {
                                                        UIMainMenu.Instance.UICampaign.LoadMap(mapIndex);
                                                         float stamina = DataManager.Instance.PlayerData.Energy.get();
                                                         DataManager.Instance.PlayerData.Energy.set(stamina - Stamina);
                                                     }
                                                 }
                                                 else
                                                 {
                                                     // Any error enables start again. "timeout" shows the
                                                     // disconnect dialog with reload, and
                                                     // "NOT_ENOUGH_STAMINA" shows a yes/no popup leading
                                                     // to AddStamina.
                                                     var JSON_data = SimpleJSON.JSONNode.Parse(response.Errors.JSON);
                                                    isBtnStartClick = false;
                                                     Debug.LogError(JSON_data["error"].Value);
                                                     if (JSON_data["error"] != null)
                                                     {
                                                         if (JSON_data["error"].Value == "timeout")
                                                         {
                                                             UIMainMenu.Instance.PanelLoading.SetActive(false);
                                                             UIMainMenu.Instance.ShowDialogOk(Language.GetKey("DISCONNECT"), UIMainMenu.Instance.ReloadScene);
                                                         }
                                                         else if (JSON_data["error"].Value == "NOT_ENOUGH_STAMINA")
                                                         {
                                                             UIMainMenu.Instance.ShowPopupYesNo(Language.GetKey("NOT_ENOUGH_STAMINA"), UIMainMenu.Instance.AddStamina);
                                                         }
                                                     }
                                                 }
                                             });
    }

    /// <summary>
    /// Destroys every child of the three containers. Unity's Destroy takes effect at the end of the
    /// frame, so the children still exist for the rest of this frame.
    /// </summary>
    public void ClearAllOldItem()
    {
        foreach(Transform items in ListMonsterContain.transform)
        {
            Destroy(items.gameObject);
        }
        foreach (Transform items in ListDropItemContain.transform)
        {
            Destroy(items.gameObject);
        }
        foreach (Transform items in ListBonusItemContain.transform)
        {
            Destroy(items.gameObject);
        }
    }
}
