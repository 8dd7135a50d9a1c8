/*
 * Drives the inventory screen. InitItemInventory rebuilds one tile per entry of DataManager's
 * inventory list, keeping ListItem aligned index for index with that list, then ChangeTab shows
 * only one category's tiles and selects the first. FillDataItemDetail fills the detail panel and
 * stores the chosen item in inventModel, which the sell, open-chest and ad buttons then act on.
 * UpdateNumberInventory and UpdateListEquipment adjust or remove tiles after changes, and OnHide
 * destroys the tiles and resets the tab titles.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class UIInventory : UIControler
{
    [SerializeField] GameObject ItemInventoryPrf;
    [SerializeField] Transform ItemInventoryParent;
    /// <summary>
    /// Index 0 is the normal tile background and the empty detail icon; index 1 marks the selected
    /// tile.
    /// </summary>
    public Sprite[] OnOfBg;
    public GameObject[] TabButton;
    [SerializeField] private UIButton BtnUse;
    [SerializeField] private UIButton BtnOpenChest;
    [SerializeField] private UIButton BtnSell;
    [SerializeField] private UIButton BtnVideo;
    [SerializeField] Image IconDetail;
    [SerializeField] Text ItemName;
    [SerializeField] Text RequiredLevel;
    [SerializeField] Text ItemDescription;
    [SerializeField] Text PriceItem;
    public GameObject PanelSellItem;
    public GameObject PanelConfirmOpenChest;
    /// <summary>
    /// Tiles in creation order; ChangeTab and ResetDetailItem pair ListItem entries with
    /// DataManager.Instance.ListItemInventory by index.
    /// </summary>
    private List<ItemInventory> ListItem = new List<ItemInventory>();
    /// <summary>
    /// Item last shown in the detail panel; the sell, open-chest and copper-chest ad handlers all
    /// read it.
    /// </summary>
    public InventoryModel inventModel;

    private GameObject goItem;

    public static UIInventory Instance { get; private set; }

    public override void OnHide()
    {
        base.OnHide();
        ResetData();
        ResetTabTitle();
    }

    void Awake()
    {
        // Set in Awake so other scripts can reach the screen; the latest instance to wake replaces
        // any earlier one.
        Instance = this;
    }

    // Use this for initialization
    public override void Start()
    {
        base.Start();
        BtnSell.SetUpEvent(ButtonSellOnclick, false);
        BtnUse.SetUpEvent(ButtonUseOnclick, false);
        BtnOpenChest.SetUpEvent(ButtonOpenChestClick, false);
        BtnVideo.SetUpEvent(OpenChestCopper, false);
        // The screen hides itself once its buttons are wired, so it begins closed.
        gameObject.SetActive(false);
    }

    public void OnEnable()
    {
        if(UIMainMenu.Instance != null)
        {
            UIMainMenu.Instance.EffectFirstRecharge.SetActive(false);
        }
    }

    public void OnDisable()
    {
        UIMainMenu.Instance.CheckButtonFirstRecharge();
    }

    private void ResetTabTitle()
    {
        for (int i = 0; i < TabButton.Length; i++)
        {
            TabButton[i].transform.localScale = Vector3.one;
            TabButton[i].GetComponentInChildren<Text>().color = new Color(1, 1, 1, 0.4f);
        }
        // The first tab is restored as active: scaled to 1.1 and fully opaque, while all others
        // are at normal scale and 40% opacity.
        TabButton[0].transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        TabButton[0].GetComponentInChildren<Text>().color = new Color(1, 1, 1, 1f);
    }

    private void ResetData()
    {
        // Destroy is deferred to the end of the frame, so childCount does not shrink inside the
        // loop and every child is reached.
        for (int i = 0; i < ItemInventoryParent.childCount; i++)
        {
            Destroy(ItemInventoryParent.GetChild(i).gameObject);
        }
    }

    public void ResetDetailItem()
    {
        // With no tiles left the detail panel is blanked and every action button hidden; otherwise
        // the first inventory entry is shown and its tile highlighted.
        if (ListItem.Count <= 0)
        {
            IconDetail.sprite = OnOfBg[0];
            ItemName.text = string.Empty;
            ItemDescription.text = string.Empty;
            RequiredLevel.text = string.Empty;
            PriceItem.text = string.Empty;
            BtnSell.gameObject.SetActive(false);
            BtnUse.gameObject.SetActive(false);
            BtnOpenChest.gameObject.SetActive(false);
            BtnVideo.gameObject.SetActive(false);
        }
        else
        {
            FillDataItemDetail(DataManager.Instance.ListItemInventory[0]);
            ListItem[0].IconBackground.sprite = OnOfBg[1];
        }

    }

    public void UpdateNumberInventory(string shortCode, int number)
    {
        for (int i = 0; i < ListItem.Count; i++)
        {
            if (ListItem[i].ItemInventortParameter.shortCode == shortCode)
            {
                // A count of zero or less removes the tile; the i-- keeps the loop from skipping
                // the element that shifts into slot i.
                if (number <= 0)
                {
                    Destroy(ListItem[i].gameObject);
                    ListItem.Remove(ListItem[i]);
                    i--;
                }
                else
                {
                    ListItem[i].ItemLabel.text = number.ToString();
                }
            }
        }
        // The detail panel then shows the first entry, or is blanked if nothing remains.
        ResetDetailItem();
    }

    public void ButtonUseOnclick()
    {
        
    }

    void OpenChestCopper()
    {
        // Only requests an ad of the copper-chest type; no chest is opened here.
        AdsManager.Instance.ShowVideoAds(VideoAdsType.openCopperChset);                
    }

    public void OpenChestCopperByVideosAds()
    {
        // isConnectingServer blocks a second request while one is pending; it is set here and not
        // cleared in this method.
        if(DataManager.Instance.isConnectingServer == false)
        {
            DataManager.Instance.isConnectingServer = true;

            List<ItemIngame> listItem = new List<ItemIngame>();

            List<ItemChestRateModel> listItemChestRateModel = new List<ItemChestRateModel>();
            foreach (var itemModel in DataManager.Instance.ListItemChestRate)
            {
                if("uncommon_chestcopper" == itemModel.Chest)
                {
                    listItemChestRateModel.Add(itemModel);
                }
            }

            int index = 0;
            // Weighted pick: randomRate is 0 to 99 and rates are summed until the sum exceeds it.
            // With rates 50, 30, 20 and a roll of 65, the sum reaches 50 then 80, so index 1 is
            // chosen. If no sum exceeds the roll, index stays 0.
            int randomRate = UnityEngine.Random.Range(0, 100);
            float rateAdd = 0;
            for (int i = 0; i < listItemChestRateModel.Count; i++)
            {
                rateAdd += listItemChestRateModel[i].Rate;
                if (rateAdd > randomRate)
                {
                    index = i;
                    break;
                }
            }
            if (listItem.Count > 0)
            {
                ItemIngame item = new ItemIngame(listItemChestRateModel[index].shortCode, ItemTypeUse.Collect, listItemChestRateModel[index].shortCode, 1);
                int indexDrop = int.MaxValue;
                if (listItem.Count > 0)
                {
                    for (int j = 0; j < listItem.Count; j++)
                    {
                        if (listItem[j].itemType == item.itemType)
                        {
                            indexDrop = j;
                            break;
                        }
                    }
                }

                if (indexDrop != int.MaxValue)
                {
                    listItem[indexDrop].value += item.value;
                }
                else
                {
                    listItem.Add(new ItemIngame(item.itemType, item.itemTypeUse, item.shortCode, item.value));
                }
                Debug.Log(item.value.ToString());
            }
            else
            {
                // The drawn item is added with a count of 1.
                ItemIngame item = new ItemIngame(listItemChestRateModel[index].shortCode, ItemTypeUse.Collect, listItemChestRateModel[index].shortCode, 1);
                listItem.Add(item);
            }
            // Sends the drawn item together with the short code of the chest currently in the
            // detail panel.
            RequestData.Instance.UpdateOpenChest(listItem, inventModel.shortCode, string.Empty, 1);
        }
    }

    void ButtonOpenChestClick()
    {
        // Both confirm panels receive inventModel, so an item must already be shown in the detail
        // panel.
        PanelConfirmOpenChest.SetActive(true);
        PanelConfirmOpenChest.GetComponent<PanelUseChest>().SetData(inventModel);
    }

    public void ButtonSellOnclick()
    {
        PanelSellItem.SetActive(true);
        PanelSellItem.GetComponent<PanelSellItem>().SetData(inventModel);
    }

    public void InitItemInventory()
    {
        Debug.Log("InitItemInventory");
        // Old tiles are destroyed and ListItem is recreated, so a rebuild never duplicates
        // entries.
        foreach (Transform item in ItemInventoryParent.transform)
        {
            Destroy(item.gameObject);
        }
        ListItem = new List<ItemInventory>();
        int amount = DataManager.Instance.ListItemInventory.Count;
        Debug.Log(amount);
        for (int i = 0; i < amount; i++)
        {
            goItem = Instantiate(ItemInventoryPrf);
            goItem.transform.SetParent(ItemInventoryParent);
            // SetParent keeps world scale by default, so local scale is reset to 1 explicitly.
            goItem.transform.localScale = new Vector3(1f, 1f, 1f);
            goItem.GetComponent<ItemInventory>().SetData(DataManager.Instance.ListItemInventory[i]);
            ListItem.Add(goItem.GetComponent<ItemInventory>());
        }
        // Content grows only past four full rows of six: integer division gives 31 tiles → 5, so
        // height is (5 + 1) × 180 = 1080 and the content moves to y = -540.
        if (amount/6 > 4)
        {
            float size = (Mathf.RoundToInt(amount / 6) + 1) * 180;
            ItemInventoryParent.GetComponent<RectTransform>().sizeDelta = new Vector2(1105, size);
            ItemInventoryParent.localPosition = new Vector3(0, -size / 2, 0);
        }
        // Opens the "0" tab, which also fills the detail panel from the first matching item.
        ChangeTab("0");
    }

    public void FillDataItemDetail(InventoryModel itemInventortParameter)
    {
        // Every tile is reset to the unselected background; callers set the highlight on the
        // chosen tile afterwards.
        for (int i = 0; i < ListItem.Count; i++)
        {
            ListItem[i].IconBackground.sprite = OnOfBg[0];
        }
        if(itemInventortParameter.shortCode != string.Empty)
        {
            IconDetail.sprite = AssetBundleController.Instance.LoadFromBundleItem("items_" + itemInventortParameter.shortCode);
        }
        else
        {
            IconDetail.sprite = OnOfBg[0];
        }
        ItemName.text = Language.GetKey(itemInventortParameter.shortCode);
        ItemName.color = ToolsHelper.GetItemNameColor(itemInventortParameter.shortCode);
        string Des = Language.GetKey(itemInventortParameter.shortCode + "_DES");
        StringBuilder sb = new StringBuilder();
        sb.Append(Des + "\n");
        // Only positive stats are listed, each as "Name: +value" on its own line after the
        // description.
        if (itemInventortParameter.Atk > 0)
        {
            sb.Append("Atk: " + "+" + itemInventortParameter.Atk.ToString() + "\n");
        }
        if (itemInventortParameter.Def > 0)
        {
            sb.Append("Def: " + "+" + itemInventortParameter.Def.ToString() + "\n");
        }
        if (itemInventortParameter.DefRegen > 0)
        {
            sb.Append("DefRegen: " + "+" + itemInventortParameter.DefRegen.ToString() + "\n");
        }
        if (itemInventortParameter.HP > 0)
        {
            sb.Append("HP: " + "+" + itemInventortParameter.HP.ToString() + "\n");
        }
        if (itemInventortParameter.FireRate > 0)
        {
            sb.Append("FireRate: " + "+" + itemInventortParameter.FireRate.ToString() + "\n");
        }
        if (itemInventortParameter.Mana > 0)
        {
            sb.Append("Mana: " + "+" + itemInventortParameter.Mana.ToString() + "\n");
        }
        if (itemInventortParameter.ManaRenge > 0)
        {
            sb.Append("ManaRenge: " + "+" + itemInventortParameter.ManaRenge.ToString() + "\n");
        }
        if (itemInventortParameter.Agi > 0)
        {
            sb.Append("Agi: " + "+" + itemInventortParameter.Agi.ToString() + "\n");
        }
        if (itemInventortParameter.Crit > 0)
        {
            sb.Append("Crit: " + "+" + itemInventortParameter.Crit.ToString() + "\n");
        }
        if (itemInventortParameter.Speed > 0)
        {
            sb.Append("Speed: " + "+" + itemInventortParameter.Speed.ToString() + "\n");
        }
        if (itemInventortParameter.setname != string.Empty)
        {
            sb.Append("Set: " + Language.GetKey("EQUIP_SET_" + itemInventortParameter.setname) + "\n");
        }
        // Set bonuses are gathered by set name and listed in ascending order of pieces needed.
        List<BonusSetNameModel> ListBonusSetNameModel = new List<BonusSetNameModel>();
        for (int i = 0; i < DataManager.Instance.ListBonusSetNameModel.Count; i++)
        {
            if (DataManager.Instance.ListBonusSetNameModel[i].setName == itemInventortParameter.setname)
            {
                ListBonusSetNameModel.Add(DataManager.Instance.ListBonusSetNameModel[i]);
            }
        }
        var SortListBonusSetNameModel = ListBonusSetNameModel.OrderBy(o => o.number).ToList();
        for (int i = 0; i < SortListBonusSetNameModel.Count; i++)
        {
            sb.Append("  " + SortListBonusSetNameModel[i].GetBunusSetString() + " " + SortListBonusSetNameModel[i].GetBunusSetValue() + "\n");
        }
        ItemDescription.text = sb.ToString();
        RequiredLevel.text = "(" + Language.GetKey("INVENTORY_TEXT_REQUIRE_LEVEL") + " " + itemInventortParameter.requiredLevel.ToString() + ")";
        PriceItem.text = itemInventortParameter.sellGold.ToString();
        inventModel = itemInventortParameter;
        // Sell is offered only for tradeable items (tradeStatus 1) that sell for more than zero
        // gold.
        if (itemInventortParameter.tradeStatus == 1 && itemInventortParameter.sellGold > 0)
        {
            BtnSell.gameObject.SetActive(true);
        }
        else
        {
            BtnSell.gameObject.SetActive(false);
        }

        if (itemInventortParameter.type == "Gem")
        {
            BtnUse.gameObject.SetActive(true);
        }
        else
        {
            BtnUse.gameObject.SetActive(false);
        }

        // The ad button is hidden for everything except the copper chest, and shown below only for
        // it.
        if (itemInventortParameter.shortCode != "uncommon_chestcopper")
        {
            BtnVideo.gameObject.SetActive(false);
        }

        // The open button covers the three chest and three key short codes.
        if (itemInventortParameter.shortCode == "rare_silverkey" || itemInventortParameter.shortCode == "epic_goldkey" || itemInventortParameter.shortCode == "uncommon_copperkey" ||
            itemInventortParameter.shortCode == "epic_chestgold" || itemInventortParameter.shortCode == "rare_chestsilver" || itemInventortParameter.shortCode == "uncommon_chestcopper")
        {
            BtnOpenChest.gameObject.SetActive(true);
            if (itemInventortParameter.shortCode == "uncommon_chestcopper")
            {
                BtnVideo.gameObject.SetActive(true);
            }
        }
        else
        {
            BtnOpenChest.gameObject.SetActive(false);
        }
    }

    public void UpdateListEquipment(string shortCode, string itemID)
    {
        for (int i = 0; i < ListItem.Count; i++)
        {
            // Tiles are matched by item id, not short code, so other copies with the same short
            // code stay.
            if (ListItem[i].ItemInventortParameter.idItem == itemID)
            {
                Destroy(ListItem[i].gameObject);
                ListItem.Remove(ListItem[i]);
            }
        }
    }

    public void ChangeTab(string isMaterial)
    {
        int activeCount = 0;
        if (ListItem.Count > 0)
        {
            for (int i = 0; i < ListItem.Count; i++)
            {
                // Category is matched on the string form of isMaterial against the tab argument.
                if (ListItem[i].ItemInventortParameter.isMaterial.ToString() == isMaterial)
                {
                    ListItem[i].gameObject.SetActive(true);
                    // The first matching tile fills the detail panel and is highlighted; this
                    // reads ListItemInventory at the same index i.
                    if(activeCount == 0)
                    {
                        FillDataItemDetail(DataManager.Instance.ListItemInventory[i]);
                        ListItem[i].IconBackground.sprite = OnOfBg[1];
                    }
                    activeCount += 1;
                }
                else
                {
                    ListItem[i].gameObject.SetActive(false);
                }
            }
        }
        // Same height rule as InitItemInventory but counted over visible tiles: 30 or more grow
        // the content, while up to 29 use the default 760 height at the origin.
        if (activeCount / 6 >  4)
        {
            float size = (Mathf.RoundToInt(activeCount / 6) + 1) * 180;
            ItemInventoryParent.GetComponent<RectTransform>().sizeDelta = new Vector2(1105, size);
            ItemInventoryParent.localPosition = new Vector3(0, -size / 2, 0);
        }
        else
        {
            ItemInventoryParent.GetComponent<RectTransform>().sizeDelta = new Vector2(1105, 760);
            ItemInventoryParent.localPosition = Vector3.zero;
        }
    }
}
