/*
 * Sets up one button on the campaign map. It reads its map index from the GameObject name, then
 * sets its number label, star sprites, enemy or boss icon and lock overlay from
 * DataManager.Instance.ListDataMap. Awake connects the UIButton click to OnSelectMap and routes
 * buttonEvent to the campaign's LoadMap. Clicking an unlocked map opens the level-detail popup for
 * numValue. UpdateStamina sends a stamina change to GameSparks and, on success for an unlocked
 * map, fires buttonEvent so the campaign loads that map. The parsed flag and islock, both set in
 * Start, gate these later paths.
 */
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

public class BtnSelectMap : MonoBehaviour
{
    /// <summary>
    /// Set by the first BtnSelectMap to run Awake. Later buttons leave it unchanged, so it refers
    /// to one button only.
    /// </summary>
    public static BtnSelectMap Instance;

    /// <summary>
    /// Map index parsed from the GameObject name in Start. It stays 0 when the name is not an
    /// integer.
    /// </summary>
    [HideInInspector]
    public int numValue;
    /// <summary>
    /// True only when the name parsed. Without it, UpdateStamina does nothing on a successful
    /// response.
    /// </summary>
    public bool parsed;
    public GameObject effect;
    public GameObject objectLocked;

    public Image icon;

    public GameObject star;
    public GameObject star1;
    public GameObject star2;

    /// <summary>
    /// Invoked with a map index. Awake subscribes UICampaign.LoadMap to it, so invoking it loads
    /// that map.
    /// </summary>
    public ButttonIntEvent buttonEvent = new ButttonIntEvent();

    public Spine.Unity.SkeletonGraphic boss;
    public Enemy_TYPE enemyType;

    private UIButton buttonSelect;

    /// <summary>
    /// Starts true, so clicks are ignored until Start finds the map is not locked. It also stays
    /// true when the name does not parse.
    /// </summary>
    private bool islock = true;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        buttonSelect = GetComponent<UIButton>();
        // UIMainMenu.Instance and its UICampaign must already exist when this Awake runs.
        buttonEvent.AddListener(UIMainMenu.Instance.UICampaign.LoadMap);
        buttonSelect.SetUpEvent(OnSelectMap, false);
    }

    void Start()
    {
        if (boss != null)
        {
            // Picks the boss skeleton by enemyType, initializes it, then queues a looping "idle"
            // animation on track 0.
            boss.skeletonDataAsset = AssetBundleController.Instance.OnGetSkeletonDataAsset(enemyType);
            boss.Initialize(true);
            boss.AnimationState.AddAnimation(0, "idle", true, 0f);
        }

        // A name such as "5" gives numValue 5 and reads ListDataMap[5]. A non-numeric name leaves
        // parsed false, and Start returns with the button locked and unstyled.
        parsed = int.TryParse(gameObject.name, out numValue);
        
        if (parsed)
        {
            // islock is true only for Lock. Any other status counts as unlocked for the label and
            // for clicks, while the stars below need exactly Unlock.
            islock = DataManager.Instance.ListDataMap[numValue].MapStatus == MapStatus.Lock;
            
            if (!islock)
            {
                // Spawns the number label as a child and resets its scale to one, because
                // parenting can leave it with a different scale.
                GameObject mapNumber = Instantiate(UIMainMenu.Instance.UICampaign.prefabCampNumber, gameObject.transform) as GameObject;
                mapNumber.transform.localScale = Vector3.one;
                mapNumber.GetComponent<Text>().text = ToolsHelper.GetMapDisplayName(numValue);
            }

            // Unlocked maps show all three star slots. The switch below sets StarOn on the first N
            // slots according to Star, and the other slots keep their current sprite.
            if (DataManager.Instance.ListDataMap[numValue].MapStatus == MapStatus.Unlock)
            {
                star.SetActive(true);
                star1.SetActive(true);
                star2.SetActive(true);

                // A map not yet won (isWin other than 1) shows the highlight effect and activates
                // the first Chapter markers. For example, Chapter 2 activates indexes 0 and 1.
                if (DataManager.Instance.ListDataMap[numValue].isWin != 1)
                {
                    effect.SetActive(true);
                    for (int i = 0; i < UICampaign.Instance.listActivePosChapter.Count; i++)
                    {
                        if(i<DataManager.Instance.ListDataMap[numValue].Chapter)
                        {
                            UICampaign.Instance.listActivePosChapter[i].SetActive(true);
                        }
                    }
                }
                else
                {
                    effect.SetActive(false);
                }

                // A CurrentSelectedMap of 0 makes the chapter tab follow this button's map;
                // otherwise it follows the selected map. Every unlocked button calls this, so with
                // 0 the last one to Start decides the tab.
                int selectedMap = GameManager.Instance.CurrentSelectedMap;
                if(selectedMap == 0)
                {
                    UICampaign.Instance.UpdateTabChapter(DataManager.Instance.ListDataMap[numValue].Chapter);
                }
                else
                {
                    UICampaign.Instance.UpdateTabChapter(DataManager.Instance.ListDataMap[selectedMap].Chapter);
                }

                switch (DataManager.Instance.ListDataMap[numValue].Star)
                {
                    case Star.NoStar:
                        break;
                    case Star.Star1:
                        star.gameObject.GetComponent<Image>().sprite = UICampaign.Instance.StarOn;
                        break;
                    case Star.Star2:
                        star.gameObject.GetComponent<Image>().sprite = UICampaign.Instance.StarOn;
                        star1.gameObject.GetComponent<Image>().sprite = UICampaign.Instance.StarOn;
                        break;
                    case Star.Star3:
                        star.gameObject.GetComponent<Image>().sprite = UICampaign.Instance.StarOn;
                        star1.gameObject.GetComponent<Image>().sprite = UICampaign.Instance.StarOn;
                        star2.gameObject.GetComponent<Image>().sprite = UICampaign.Instance.StarOn;
                        break;
                }

                // The icon keeps its kind and only switches between the on and off sprites. Any
                // other sprite is left unchanged, and map 0 keeps its boss sprite as it is.
                if (icon.sprite == UICampaign.Instance.enemyOn || icon.sprite == UICampaign.Instance.enemyOff)
                {
                    icon.sprite = UICampaign.Instance.enemyOn; ;
                }
                else if (icon.sprite == UICampaign.Instance.bossOn || icon.sprite == UICampaign.Instance.bossOff)
                {
                    if (numValue != 0)
                        icon.sprite = UICampaign.Instance.bossOn;
                }
            }

            // A locked map hides its stars, shows the lock overlay if one is assigned, and uses
            // the off icon.
            if (DataManager.Instance.ListDataMap[numValue].MapStatus == MapStatus.Lock)
            {
                star.SetActive(false);
                star1.SetActive(false);
                star2.SetActive(false);

                if (objectLocked != null)
                    objectLocked.SetActive(true);

                if (icon.sprite == UICampaign.Instance.enemyOn || icon.sprite == UICampaign.Instance.enemyOff)
                {
                    icon.sprite = UICampaign.Instance.enemyOff;

                }
                else if (icon.sprite == UICampaign.Instance.bossOn || icon.sprite == UICampaign.Instance.bossOff)
                {
                    if (numValue != 0)
                        icon.sprite = UICampaign.Instance.bossOff;
                }
            }
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Locked buttons do nothing. When not connected, the loading panel closes and a disconnect
    /// dialog offers to reload the scene. Otherwise the button returns to its parent and the
    /// level-detail popup is filled for numValue.
    /// </summary>
    void OnSelectMap()
    {
        if (!islock)
        {
            if (!DataManager.Instance.IsConnected2Sever)
            {
                UIMainMenu.Instance.PanelLoading.SetActive(false);
                UIMainMenu.Instance.ShowDialogOk(Language.GetKey("DISCONNECT"), UIMainMenu.Instance.ReloadScene);
            }
            else
            {
                GetComponent<UIButton>().ReturnParent();
                StartCoroutine(UIMainMenu.Instance.uiLevelDetail.SetupData(numValue));
            }
        }
    }

    /// <summary>
    /// Sends UPDATE_STAMINA with staminaChange and autoIncrease 0. The callback runs when the
    /// server answers.
    /// </summary>
    public void UpdateStamina(int staminaChange, int mapIndex)
    {
        new LogEventRequest().SetEventKey("UPDATE_STAMINA")
                                            .SetEventAttribute("stamina", staminaChange)
                                            .SetEventAttribute("autoIncrease", 0)
                                            .Send((response) =>
                                            {
                                                if (!response.HasErrors)
                                                {
                                                    // On success, for a parsed button whose target map
                                                    // is Unlock, this fires buttonEvent (which loads the
                                                    // map) and lowers local Energy by a flat 6, whatever
                                                    // staminaChange was. For example, 30 becomes 24.
                                                    if (parsed)
                                                    {
                                                        if (DataManager.Instance.ListDataMap[mapIndex].MapStatus == MapStatus.Unlock)
                                                        {
                                                            buttonEvent.Invoke(mapIndex);
                                                            float stamina = DataManager.Instance.PlayerData.Energy.get();
                                                            DataManager.Instance.PlayerData.Energy.set(stamina - 6);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Errors arrive as JSON. "timeout" shows the
                                                    // disconnect dialog with reload, and
                                                    // "NOT_ENOUGH_STAMINA" shows a yes/no popup leading
                                                    // to AddStamina. Any other error is only logged.
                                                    var JSON_data = SimpleJSON.JSONNode.Parse(response.Errors.JSON);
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


}
