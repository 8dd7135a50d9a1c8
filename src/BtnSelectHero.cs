/*
 * Drives one hero button in the hero-selection list. SetUpDataHero fills the button from either an
 * unlocked-hero model or a locked-hero model, setting the background, the equipped mark, the
 * promotion frame, the stars and the level. OnBtnSelectClick then marks this button as the only
 * selected one across UISelectHero.listHero. It either asks the server for the hero's details or
 * shows locked-hero data. The static Instance keeps the first button that wakes, and clicks only
 * work after Start has wired the UIButton.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BtnSelectHero : MonoBehaviour
{
    public static BtnSelectHero Instance;
    public Image Icon;
    public Image Used;
    public Image bgSelected;
    public Image bgLevelPromote;
    public Image bgNormal;
    public Text txtLevel;

    public HERO_TYPE type;
    public bool isUnlock = false;

    [HideInInspector]
    public HeroModelData heroLock;

    [HideInInspector]
    public HeroUnlockModel heroUnlock;
    UIButton SelectHero;

    public GameObject TextComingSoon;

    private UnityEvent ClickEvent = new UnityEvent();

    public Image[] ListStar;

    public Sprite[] ListbgNormal;

    public Sprite[] ListLevelPromote;

    public GridLayoutGroup layout;

    /// <summary>
    /// Limits the icon assignment in SetUpDataHero to one call. Start resets it to true, so a
    /// SetUpDataHero call made before Start is followed by one more icon assignment.
    /// </summary>
    private bool firstTime = true;
    public void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        SelectHero = GetComponent<UIButton>();
    }
    void Start()
    {
        SelectHero.SetUpEvent(OnBtnSelectClick);
        firstTime = true;
    }
    /// <summary>
    /// typeHero must be a HeroUnlockModel when isUnLock is true and a HeroModelData otherwise; the
    /// cast throws on a mismatch.
    /// </summary>
    public void SetUpDataHero(bool isUnLock, System.Object typeHero)
    {
        bgNormal.gameObject.SetActive(isUnLock);
        isUnlock = isUnLock;
        if (isUnLock)
        {
            heroUnlock = (HeroUnlockModel)typeHero;
            type = heroUnlock.type;
            bgNormal.sprite = ListbgNormal[heroUnlock.color];
            Used.gameObject.SetActive(heroUnlock.equiped == 1 ? true : false);

            // A levelColor of zero hides the promotion frame. Otherwise the frame sprite is picked
            // by levelPromote, so levelPromote 3 uses ListLevelPromote[2].
            if (heroUnlock.levelColor == 0)
            {
                bgLevelPromote.gameObject.SetActive(false);
            }
            else
            {
                bgLevelPromote.gameObject.SetActive(true);
                bgLevelPromote.sprite = ListLevelPromote[heroUnlock.levelPromote - 1];
            }

            // levelPromote picks the star sprite and the grid spacing. Values 1 to 3 use sprite 0
            // with no spacing, and 4 to 6 use sprites 1 to 3 with tighter vertical spacing. Any
            // other value keeps sprite 0 and leaves the previous spacing.
            int starSprite = 0;
            switch (heroUnlock.levelPromote)
            {
                case 1:
                case 2:
                case 3:
                    starSprite = 0;
                    layout.spacing = Vector2.zero;
                    break;
                case 4:
                    starSprite = 1;
                    layout.spacing = new Vector2(0, -10);
                    break;
                case 5:
                    starSprite = 2;
                    layout.spacing = new Vector2(0, -14);
                    break;
                case 6:
                    starSprite = 3;
                    layout.spacing = new Vector2(0, -16);
                    break;
            }
            // Shows the first levelPromote stars; with levelPromote 5, stars 0 to 4 appear with
            // sprite 2 and the rest are hidden.
            for (int i = 0; i < ListStar.Length; i++)
            {
                ListStar[i].sprite = UIMainMenu.Instance.UISelectHero.ListStarSprire[starSprite];
                if (i < heroUnlock.levelPromote)
                {
                    ListStar[i].gameObject.SetActive(true);
                }
                else
                {
                    ListStar[i].gameObject.SetActive(false);
                }
            }
            txtLevel.GetComponentInParent<Image>().gameObject.SetActive(true);
            txtLevel.text = heroUnlock.level.ToString();
        }
        else
        {
            heroLock = (HeroModelData)typeHero;
            type = heroLock.type;
            txtLevel.GetComponentInParent<Image>().gameObject.SetActive(false);
        }

        // The icon is set on the first call only, so later calls keep that icon even if the unlock
        // state changes. GetSpriteHero reads the type field assigned above.
        if (firstTime)
        {
            Icon.sprite = GetSpriteHero(isUnLock);
            firstTime = false;
        }

        TextComingSoon.SetActive(!isUnLock);
    }


    public void OnBtnSelectClick()
    {
        // Buttons sharing this type are marked selected and have their UIButton disabled, which
        // blocks clicking the current choice again. All other buttons are cleared and re-enabled.
        for (int i = 0; i < UIMainMenu.Instance.UISelectHero.listHero.Count; i++)
        {
            var btn = UIMainMenu.Instance.UISelectHero.listHero[i];
            if (this.type == btn.type)
            {
                btn.bgSelected.gameObject.SetActive(true);
                btn.GetComponent<UIButton>().enabled = false;
            }
            else
            {
                btn.bgSelected.gameObject.SetActive(false);
                btn.GetComponent<UIButton>().enabled = true;
            }

        }

        // Unlocked heroes need server data, so the connecting flag and the loading panel are
        // raised before RequestData fetches the details. Locked heroes are shown locally from
        // their type.
        if (isUnlock)
        {
            DataManager.Instance.isConnectingServer = true;
            UIMainMenu.Instance.PanelLoading.SetActive(true);
            RequestData.Instance.GetDetailHeroSelect(this.type, false);
        }
        else
        {
			UIEquipment.Instance.ResetSpriteEquip (false);
            UIMainMenu.Instance.UISelectHero.SetDataHeroLock(this.type);
        }
    }

    /// <summary>
    /// Searches ListUiHeroResources for the first entry matching the type field. It returns that
    /// entry's normal icon or locked icon according to isUnlock, or null when no entry matches.
    /// </summary>
    public Sprite GetSpriteHero(bool isUnlock)
    {
        for (int i = 0; i < DataManager.Instance.uiResource.ListUiHeroResources.Count; i++)
        {
            if (DataManager.Instance.uiResource.ListUiHeroResources[i].type == type)
            {
                if (isUnlock)
                {
                    return DataManager.Instance.uiResource.ListUiHeroResources[i].HeroIcon;
                }
                else
                {
                    return DataManager.Instance.uiResource.ListUiHeroResources[i].HeroLock;
                }
            }
        }
        return null;
    }

}
