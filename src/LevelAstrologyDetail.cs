/*
 * Drives one entry in the astrology level list. SetData fills the entry's name, icons and star
 * counts from a LevelAstrologyModel, and greys the entry out while the player's level is below the
 * model's required level. A click checks chances first, then stars. A shortfall opens a yes/no
 * popup whose confirm callback (CheckDiamond or AddGold) re-checks the balance and sends a
 * purchase request; having enough of both starts the level through UIAstrology. requiredGold and
 * requiredDiamond are set by the click handler and read later by those callbacks, so a callback
 * relies on a click having run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelAstrologyDetail : MonoBehaviour
{
    public int LevelAstrologyID;
    public Image IconBoss;
    public Image IconAstrology;
    public GameObject BgRequiredLevel;
    public Text LevelName;
    public Text txtcurrentStar;
    public Text txtRequiredStar;
    public GameObject EffectItem;
    public LevelAstrologyModel levelAstrologyModel;

    /// <summary>
    /// Fetched in Awake so Start can attach the click handler.
    /// </summary>
    private UIButton ItemClick;
    /// <summary>
    /// Gold cost of the missing stars, stored by OnItemAstrologyClick for AddGold to compare
    /// against the player's gold.
    /// </summary>
    long requiredGold;
    /// <summary>
    /// Diamond price of a chance, stored by OnItemAstrologyClick for CheckDiamond to compare
    /// against the player's diamonds.
    /// </summary>
    long requiredDiamond;
    int starMiss;
    
    /// <summary>
    /// Records whether SetData turned the effect on, so UIAstrology.ShowEffectItem can restore it
    /// after hiding every effect.
    /// </summary>
    public bool isShowEffect = false;

    void Awake()
    {
        ItemClick = GetComponent<UIButton>();
    }

    void Start()
    {
        CheckLockLevel();
        ItemClick.SetUpEvent(OnItemAstrologyClick);
    }

    /// <summary>
    /// Disables the button and greys the entry when its index is past the saved astrology progress,
    /// but only while GlobalData.isUnLockLevelAstrology is true.
    /// </summary>
    void CheckLockLevel()
    {
        if (LevelAstrologyID > SaveDataInfo.LevelAstrologyID)
        {
            if (GlobalData.isUnLockLevelAstrology)
            {
                gameObject.GetComponent<Button>().enabled = false;
                gameObject.GetComponent<Image>().color = Color.grey;
                gameObject.GetComponentInChildren<Text>().color = Color.grey;
            }
        }
    }

    public void OnItemAstrologyClick()
    {
        int haveStar = DataManager.Instance.PlayerData.Stars.get();
        int requiredStar = levelAstrologyModel.RequireStar;

        // Chances are checked before stars, so a player who lacks both is offered the chance
        // purchase first.
        if (DataManager.Instance.PlayerData.Chance.get() < 1)
        {
            string message = Language.GetKey("NOT_ENOUGH_CHANCE");
            requiredDiamond = levelAstrologyModel.PriceChance;
            message = message.Replace("{0}", "<color=#00FF02FF><b>" + requiredDiamond + "</b></color>");
            UIMainMenu.Instance.ShowPopupYesNo(message, CheckDiamond);
        }
        else if (haveStar < requiredStar)
        {
            string message = Language.GetKey("NOT_ENOUGH_STAR");
            // Example: 10 stars required and 7 owned gives starMiss = 3; with PriceStar = 500,
            // requiredGold = 3 * 500 = 1500.
            starMiss = requiredStar - haveStar;
            message = message.Replace("{0}", "<color=#00FF02FF><b>" + starMiss + "</b></color>");
            requiredGold = starMiss * levelAstrologyModel.PriceStar;
            message = message.Replace("{1}", "<color=#00FF02FF><b>" + ConvertMoney.FormatMoney(requiredGold) + "</b></color>");


            UIMainMenu.Instance.ShowPopupYesNo(message, AddGold);
        }
        else
        {
            UIAstrology.Instance.StartLevel(levelAstrologyModel.level);
        }
        
    }

    void CheckDiamond()
    {
        // Confirm callback of the chance popup; the remaining buy turns are checked before the
        // diamond balance.
        if (DataManager.Instance.PlayerData.TurnBuyAstrology.get() < 1)
        {
            UIMainMenu.Instance.ShowDialogOk(Language.GetKey("ENOUGH_TURN_BUY_ASTROLOGY"), UIMainMenu.Instance.HideDialogOk);
        }
        else if (DataManager.Instance.PlayerData.Diamond.get() < requiredDiamond)
        {
            UIMainMenu.Instance.ShowPopupYesNo(Language.GetKey("NOT_ENOUGH_DIAMOND"), AddDiamond);
        }
        else
        {
            UIMainMenu.Instance.HideDialogYesNo();
            // PriceChance is the same value that OnItemAstrologyClick stored in requiredDiamond.
            RequestData.Instance.BuyChance(levelAstrologyModel.PriceChance);
        }
    }

    /// <summary>
    /// index becomes LevelAstrologyID, which CheckLockLevel compares with saved progress. On a
    /// freshly instantiated entry, Start runs after this call, so CheckLockLevel sees the new
    /// index.
    /// </summary>
    public void SetData(LevelAstrologyModel levelAstrology, int index)
    {
        string ShortCode = levelAstrology.shortCode;

        this.levelAstrologyModel = levelAstrology;
        LevelAstrologyID = index;

        LevelName.text = Language.GetKey(ShortCode);

        // Sprites are looked up by the prefixes "boss_" and "icon_" plus the model's shortCode.
        IconBoss.sprite = AssetBundleController.Instance.LoadFromBundleItem("boss_" + ShortCode);
        IconAstrology.sprite = AssetBundleController.Instance.LoadFromBundleItem("icon_" + ShortCode);

        txtcurrentStar.text = DataManager.Instance.PlayerData.Stars.get().ToString();
        txtRequiredStar.text = "/" + levelAstrology.RequireStar;

        // Locked branch: the effect is hidden, isShowEffect is cleared and the click component is
        // disabled, so ShowEffectItem will keep the effect off.
        if (DataManager.Instance.currentLevel < levelAstrology.RequireLevel)
        {
            IconBoss.color = Color.grey;
            BgRequiredLevel.SetActive(true);
            EffectItem.SetActive(false);
            isShowEffect = false;
            GetComponent<UIButton>().enabled = false;
            BgRequiredLevel.GetComponentInChildren<Text>().text = Language.GetKey("INVENTORY_TEXT_REQUIRE_LEVEL") + levelAstrology.RequireLevel;
        }
        else
        {
            IconBoss.color = Color.white;
            EffectItem.SetActive(true);
            isShowEffect = true;
            BgRequiredLevel.SetActive(false);
            GetComponent<UIButton>().enabled = true;
        }

    }

    /// <summary>
    /// Refreshes only the owned-star text; the required count set by SetData does not change.
    /// </summary>
    public void UpdateStars()
    {
        txtcurrentStar.text = DataManager.Instance.PlayerData.Stars.get().ToString();
    }

    void SetDataDetail()
    {

    }

    /// <summary>
    /// Confirm callback of the star popup. Too little gold chains to another popup whose confirm
    /// opens the main menu's gold purchase.
    /// </summary>
    void AddGold()
    {
        if (DataManager.Instance.PlayerData.Gold.get() < requiredGold)
        {
            string message = Language.GetKey("NOT_ENOUGH_GOLD");
           
            UIMainMenu.Instance.ShowPopupYesNo(message, UIMainMenu.Instance.AddGold);
        }
        else
        {
            UIMainMenu.Instance.HideDialogYesNo();
            RequestData.Instance.BuyStarGold(requiredGold, levelAstrologyModel.level);
        }
    }

    void AddDiamond()
    {
        UIMainMenu.Instance.AddDiamond();
    }
}
