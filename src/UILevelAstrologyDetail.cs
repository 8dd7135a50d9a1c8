/*
 * Popup describing one astrology level. SetupData activates it and sets the background, name,
 * description and a fixed stamina cost. It then fills three containers with pooled icon items for
 * enemy types, drop items and bonus items. Existing icons are destroyed before each refill and on
 * close. Start launches the level through UIAstrology; close pops the main menu's current UI and
 * hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;
public class UILevelAstrologyDetail : MonoBehaviour
{

    public GameObject LevelDetailItem;
    public UIButton BtnStart;
    public UIButton BtnClose;
    public Text LevelName;
    public Image BgPopupDetail;
    public Text LevelDescriptionLevelName;
    public Text TxtStaminaCost;
    public GameObject ListMonsterContain;
    public GameObject ListDropItemContain;
    public GameObject ListBonusItemContain;

    public bool isBtnStartClick = false;
    private int Level;
    public LevelAstrologyModel levelAstrologyModel;

    void Start()
    {
        BtnStart.SetUpEvent(OnBtnStart);
        BtnClose.SetUpEvent(OnBtnClose);
        isBtnStartClick = false;
    }

    public void SetupData(LevelAstrologyModel levelAstrologyModel)
    {
        this.levelAstrologyModel = levelAstrologyModel;
        gameObject.SetActive(true);
        // Background sprite name is "paper_chap" plus the level number.
        BgPopupDetail.sprite = AssetBundleController.Instance.LoadFromBundleUI("paper_chap" + levelAstrologyModel.level);
        // The title shows the raw shortCode, while the description uses the localized key
        // shortCode + "_DES".
        LevelName.text = levelAstrologyModel.shortCode;
        LevelDescriptionLevelName.text = Language.GetKey(levelAstrologyModel.shortCode + "_DES");
        TxtStaminaCost.text = "1";

        ClearAllOldItem();

        for (int i = 0; i < levelAstrologyModel.ListTypeEnemy.Count; i++)
        {
            GameObject item = SmartPool.Instance.Spawn(LevelDetailItem, Vector3.zero, Quaternion.identity);
            item.transform.SetParent(ListMonsterContain.transform);
            item.transform.localScale = Vector3.one;
            item.GetComponent<Image>().sprite = AssetBundleController.Instance.LoadFromBundleItem("icons_" + levelAstrologyModel.ListTypeEnemy[i]);
        }

        for (int i = 0; i < levelAstrologyModel.ListItem.Count; i++)
        {
            // Drop items whose type fails CanShowOnLevelDetail get no icon.
            if (CanShowOnLevelDetail(levelAstrologyModel.ListItem[i].ItemType))
            {
                GameObject item = SmartPool.Instance.Spawn(LevelDetailItem, Vector3.zero, Quaternion.identity);
                item.transform.SetParent(ListDropItemContain.transform);
                item.transform.localScale = Vector3.one;
                item.GetComponent<Image>().sprite = AssetBundleController.Instance.LoadFromBundleItem("items_" + levelAstrologyModel.ListItem[i].ItemType);
            }
        }

        for (int i = 0; i < levelAstrologyModel.ListBonus.Count; i++)
        {
            GameObject item = SmartPool.Instance.Spawn(LevelDetailItem, Vector3.zero, Quaternion.identity);
            item.transform.SetParent(ListBonusItemContain.transform);
            item.transform.localScale = Vector3.one;
            item.GetComponent<Image>().sprite = AssetBundleController.Instance.LoadFromBundleItem("items_" + levelAstrologyModel.ListBonus[i]);
        }

    }

    /// <summary>
    /// Hides the mana, "mau" and gold pickups from the drop list; every other type is shown.
    /// </summary>
    bool CanShowOnLevelDetail(string type)
    {
        return type != "mana1" && type != "mana2" && type != "mana3" && type != "mau1" && type != "mau2" && type != "mau3"
            && type != "gold";
    }

    void OnBtnClose()
    {
        ClearAllOldItem();
        // The current UI is popped before the popup is deactivated.
        UIMainMenu.Instance.CurrentUI.Pop();

        this.gameObject.SetActive(false);

    }

    /// <summary>
    /// Same entry point as clicking a list item with enough chances and stars.
    /// </summary>
    void OnBtnStart()
    {
        UIAstrology.Instance.StartLevel(levelAstrologyModel.level);
    }

    public void ClearAllOldItem()
    {
        foreach (Transform child in ListMonsterContain.transform)
        {
            Destroy(child.gameObject);
        }
        foreach (Transform child in ListDropItemContain.transform)
        {
            Destroy(child.gameObject);
        }
        foreach (Transform child in ListBonusItemContain.transform)
        {
            Destroy(child.gameObject);
        }
    }
}
