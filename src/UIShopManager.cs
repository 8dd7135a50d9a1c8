/*
 * Shop screen with three tabs sharing one detail panel. The tabs are cash items, IAP and
 * materials. The selected tab lives in UIMainMenu.Instance.CurrentTypeShop: tab handlers set it,
 * then CheckEnableTab and ShowPanelShop read it. The item and material tabs share the cash-shop
 * list under ParentItem[0] and ScrollPanel[0], and ChangeTap filters it by item type. IAP uses
 * ParentItem[1], built on first use. CheckEnableTab highlights the tab whose array index equals
 * the enum's integer value, so the order of ButtonTabON and ButtonTabOFF must follow TYPE_SHOP.
 * CurrentSelect lets a caller preselect one cash item; it is consumed on the next CheckEnableTab.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text;
using DG.Tweening;

public class UIShopManager : UIControler {	
    [Header("Chest Item")]
    /// <summary>
    /// Parent Chest
    /// </summary>
    public Transform ParentChest;

    /// <summary>
    /// ItemChest
    /// </summary>
    public GameObject ItemChest;

    [Header("ButtonTab")]
    public UIButton[] ButtonTab;

    public GameObject[] ButtonTabON;
    public GameObject[] ButtonTabOFF;

    /// <summary>
    /// The current Tab select
    /// </summary>
    public string CurrentSelect = string.Empty;

    [Header("Scroll Panel")]
    /// <summary>
    /// The scroll panel.
    /// </summary>
    public Transform[] ScrollPanel;
    /// <summary>
    /// Parent item with diifentd TabShop
    /// </summary>
    public Transform[] ParentItem;
    public GameObject[] ItemShopPrf;

    /// <summary>
    /// The daily tab DailyTabButtonReset
    /// </summary>
    public GameObject DailyTabButtonReset;
    public Text TextCountDownReset;
    public Text TextPriceReset;
    public GameObject TextFree;
    public GameObject PaidDiamond;

    public Sprite bgItemOn;
    public Sprite bgItemOff;

    /// <summary>
    /// Item Detail
    /// </summary>
    [Header("Item Detail")]
    public Image IconDetail;
    public Text NameDetail;
    public Text DescriptionDetail;
    public GameObject PanelBuyItem;

    public bool FinishInit = false;

    List<ItemChest> ListItemChest = new List<ItemChest>();
    List<ItemDaily> ListItemDaily = new List<ItemDaily>();

    public List<ItemCashShop> ListItemCashShop = new List<ItemCashShop>();

    List<ItemIAP> ListItemIAP = new List<ItemIAP>();

    public override void Start()
    {
        // The base class runs first; each tab button is then bound by position: 0 to cash, 1 to
        // IAP, 2 to material.
        base.Start();

        ButtonTab[0].SetUpEvent(TabCashShopClick);
        ButtonTab[1].SetUpEvent(TabIAPClick);
        ButtonTab[2].SetUpEvent(TabMaterialClick);
    }

    public override void OnHide()
    {
        // Destroys the chest, IAP and cash-shop entries and puts the shop back on the item tab.
        // CheckEnableTab indexes ListItemCashShop, so InitCashShop has to rebuild it before the
        // shop shows an item or material tab again.
        base.OnHide();
        ResetListChest();
        ResetListIAP();
        ResetListCashShop();
        UIMainMenu.Instance.CurrentTypeShop = TYPE_SHOP.TYPE_ITEM;
        CurrentSelect = string.Empty;
    }

    public void OnEnable()
    {
        // Chests are rebuilt first, then the panel for the stored tab is shown, and then the tab
        // state and detail panel are refreshed.
        InitListChest();
        ShowPanelShop();
        CheckEnableTab();

        // The first-recharge effect and the astrology item effect are hidden while the shop is
        // open.
        UIMainMenu.Instance.EffectFirstRecharge.SetActive(false);
        if (UIMainMenu.Instance.UIAstrology.gameObject.activeSelf)
            UIMainMenu.Instance.UIAstrology.HideEffectItem();
    }

    public void OnDisable()
    {
        // Undoes OnEnable's hiding of the astrology effect. The first-recharge button is rechecked
        // only when astrology, inventory and hero selection are all closed.
        if (UIMainMenu.Instance.UIAstrology.gameObject.activeSelf)
            UIMainMenu.Instance.UIAstrology.ShowEffectItem();
        if(!UIMainMenu.Instance.UIAstrology.gameObject.activeSelf 
            && !UIMainMenu.Instance.UIInventory.gameObject.activeSelf
            && !UIMainMenu.Instance.UISelectHero.gameObject.activeSelf)
                UIMainMenu.Instance.CheckButtonFirstRecharge();
    }

    /// <summary>
    /// Tab Daily Click
    /// </summary>
    void TabDailyClick()
    {
    }

    /// <summary>
    /// Tab Material Click
    /// </summary>
    public void TabMaterialClick()
    {
        Debug.Log("TabMaterialClick()");
        UIMainMenu.Instance.CurrentTypeShop = TYPE_SHOP.TYPE_MATERIAL;
        // count / 4 is integer division before RoundToInt, so it floors: 10 items give 2, then (2
        // + 1) * 272 = 816, placing the list at y = -408.
        float lengthScrollViewCashShop = (Mathf.RoundToInt(DataManager.Instance.ListItemCashShop.Count / 4) + 1) * 272;
        ParentItem[0].localPosition = new Vector3(-269, -lengthScrollViewCashShop / 2, 0);
        CheckEnableTab();
        ShowPanelShop();
    }

    /// <summary>
    /// Tab Cash Shop Click
    /// </summary>
    void TabCashShopClick()
    {
        Debug.Log("TabCashShopClick()");
        UIMainMenu.Instance.CurrentTypeShop = TYPE_SHOP.TYPE_ITEM;
        float lengthScrollViewCashShop = (Mathf.RoundToInt(DataManager.Instance.ListItemCashShop.Count / 4) + 1) * 272;
        ParentItem[0].localPosition = new Vector3(-269, -lengthScrollViewCashShop / 2, 0);
        CheckEnableTab();
        ShowPanelShop();
    }

    /// <summary>
    /// Tab IAP Shop Click
    /// </summary>
    public void TabIAPClick()
    {
        // The IAP list is built only when its parent has no children. Destroy takes effect at the
        // end of the frame, so a reset in the same frame still leaves children counted here.
        if (ParentItem[1].childCount <= 0)
        {
            InitIAPShop();
        }
        UIMainMenu.Instance.CurrentTypeShop = TYPE_SHOP.TYPE_IAP;
        CheckEnableTab();
        ShowPanelShop();
    }

    #region ITEM CHEST

    /// <summary>
    /// Reset list chest in game
    /// </summary>
    void ResetListChest()
    {
        // Destroy is deferred to the end of the frame, so the children are still present and
        // childCount stays stable while this loop runs.
        for (int i = 0; i < ParentChest.childCount; i++)
        {
            Destroy(ParentChest.GetChild(i).gameObject);
        }

        ListItemChest.Clear();
    }

    void DailyTabCountDown()
    {

    }

    void ResetListCashShop()
    {
        for (int i = 0; i < ParentItem[0].childCount; i++)
        {
            Destroy(ParentItem[0].GetChild(i).gameObject);
        }

        ListItemCashShop.Clear();
    }

    void ResetListIAP()
    {
        for (int i = 0; i < ParentItem[1].childCount; i++)
        {
            Destroy(ParentItem[1].GetChild(i).gameObject);
        }

        ListItemIAP.Clear();
    }

    /// <summary>
    /// Inits the list chest.
    /// </summary>
    public void InitListChest()
    {
        ResetListChest();
        //Inventory Item
        for (int i = 0; i < DataManager.Instance.ListItemInventoryInGame.Count; i++)
        {
            // Only inventory entries with a positive number get a chest entry.
            if (DataManager.Instance.ListItemInventoryInGame[i].number > 0)
            {
                GameObject itemHolder = (GameObject)Instantiate(ItemChest);
                itemHolder.transform.SetParent(ParentChest);
                itemHolder.transform.localScale = Vector3.one;
                itemHolder.GetComponent<ItemChest>().SetData(DataManager.Instance.ListItemInventoryInGame[i].shortCode, DataManager.Instance.ListItemInventoryInGame[i].number);
                ListItemChest.Add(itemHolder.GetComponent<ItemChest>());
            }
        }
    }

    /// <summary>
    /// Updates the item inventory in list.
    /// </summary>
    /// <param name="shortCode">Short code.</param>
    /// <param name="number">Number.</param>
    public void UpdateChestInGame(string shortCode, int number)
    {
        // Every entry with a matching shortCode gets the new number as text, including 0. A new
        // entry is created only when none matches.
        bool isFound = false;
        for (int i = 0; i < ListItemChest.Count; i++)
        {
            ItemChest item = ListItemChest[i];
            if (shortCode == item.shortCode)
            {
                isFound = true;
                item.Number.text = number.ToString();
            }
        }
        if (!isFound)
        {
            GameObject itemHolder = (GameObject)Instantiate(ItemChest);
            itemHolder.transform.SetParent(ParentChest);
            itemHolder.transform.localScale = Vector3.one;
            itemHolder.GetComponent<ItemChest>().SetData(shortCode, number);
            ListItemChest.Add(itemHolder.GetComponent<ItemChest>());
        }
    }
    #endregion

    /// <summary>
    /// Inits the enable tab.
    /// </summary>
    public void CheckEnableTab()
    {
        // The tab state is read once, so the ON/OFF highlight and the detail fill below use the
        // same value.
        TYPE_SHOP _typeShop = UIMainMenu.Instance.CurrentTypeShop;
        for (int i = 0; i < ButtonTab.Length; i++)
        {
            if (i == (int)_typeShop)
            {
                ButtonTabON[i].SetActive(true);
                ButtonTabOFF[i].SetActive(false);
            }
            else
            {
                ButtonTabON[i].SetActive(false);
                ButtonTabOFF[i].SetActive(true);
            }
        }
        // The detail panel is cleared first so nothing from the previous tab stays if the selected
        // list is empty.
        ResetDetailItem();
        switch (_typeShop)
        {
            case TYPE_SHOP.TYPE_IAP:

                if (DataManager.Instance.ListItemIAP.Count > 0)
                {
                    // Data index 0 and UI entry 0 line up because InitIAPShop builds the UI in
                    // data order. ListItemIAP must already be built, which TabIAPClick ensures.
                    FillDataItemDetailIAPShop(DataManager.Instance.ListItemIAP[0]);
                    ListItemIAP[0].BackGroundItem.sprite = bgItemOn;
                }
                break;
            case TYPE_SHOP.TYPE_ITEM:
            case TYPE_SHOP.TYPE_MATERIAL:
                if (DataManager.Instance.ListItemCashShop.Count > 0)
                {
                    // get first active item cashmodel
                    ChangeTap();
                    int firstindex = GetFirstEnableItem();
                    // The same index is used on the data list and the UI list, which match because
                    // InitCashShop sorts the data list and then builds the UI in that order.
                    FillDataItemDetailCashShop(DataManager.Instance.ListItemCashShop[firstindex]);
                    ListItemCashShop[firstindex].BackGroundItem.sprite = bgItemOn;
                }
                break;
        }
        //Select the requested item in (shop-IAP/Material)
        if (CurrentSelect != string.Empty)
        {
            foreach (ItemCashShop item in ListItemCashShop)
            {
                if (item.itemCashModel.shortCode == CurrentSelect)
                {
                    item.OnBtnItemClick();
                    item.OnBtnBuyClick();
                }
            }
        }
        CurrentSelect = string.Empty;
    }

    /// <summary>
    /// The item tab hides entries of type "Material" and the material tab hides type "Item". Any
    /// other type string stays visible on both tabs, and other tab states leave visibility
    /// unchanged.
    /// </summary>
    void ChangeTap()
    {
        switch (UIMainMenu.Instance.CurrentTypeShop)
        {
            case TYPE_SHOP.TYPE_ITEM:
                if (DataManager.Instance.ListItemCashShop.Count > 0)
                {
                    for (int i = 0; i < ListItemCashShop.Count; i++)
                    {
                        if (ListItemCashShop[i].itemCashModel.type == "Material")
                        {
                            ListItemCashShop[i].gameObject.SetActive(false);
                        }
                        else
                        {
                            ListItemCashShop[i].gameObject.SetActive(true);
                        }
                    }
                }
                break;
            case TYPE_SHOP.TYPE_MATERIAL:
                if (DataManager.Instance.ListItemCashShop.Count > 0)
                {
                    for (int i = 0; i < ListItemCashShop.Count; i++)
                    {
                        if (ListItemCashShop[i].itemCashModel.type == "Item")
                        {
                            ListItemCashShop[i].gameObject.SetActive(false);
                        }
                        else
                        {
                            ListItemCashShop[i].gameObject.SetActive(true);
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Returns the first active cash entry, or 0 when none is active or the data list is empty.
    /// </summary>
    int GetFirstEnableItem()
    {
        if (DataManager.Instance.ListItemCashShop.Count > 0)
        {
            for (int i = 0; i < ListItemCashShop.Count; i++)
            {
                if (ListItemCashShop[i].gameObject.activeSelf)
                {
                    return i;
                }
            }
        }
        return 0;
    }

    public void ShowPanelShop()
    {
        TYPE_SHOP _type = UIMainMenu.Instance.CurrentTypeShop;
        // The panels are hidden by scaling to zero instead of deactivating, so both stay active
        // GameObjects.
        if ((_type == TYPE_SHOP.TYPE_ITEM || _type == TYPE_SHOP.TYPE_MATERIAL))
        {
            ScrollPanel[0].localScale = Vector3.one;
            ScrollPanel[1].localScale = Vector3.zero;
        }
        else
        {
            ScrollPanel[1].localScale = Vector3.one;
            ScrollPanel[0].localScale = Vector3.zero;
        }
    }

    #region DAILY SHOP
    /// <summary>
    /// Fill data store when user click on one of the item Daily shop
    /// </summary>
    /// <param name="item">Item.</param>
    public void FillDataItemDetailDailyShop(ItemDailyShopModel item)
    {
        for (int i = 0; i < ListItemDaily.Count; i++)
        {
            // All daily backgrounds are switched off; the clicked entry is not switched back on
            // here.
            ListItemDaily[i].BackGroundItem.sprite = bgItemOff;
        }
        IconDetail.rectTransform.sizeDelta = new Vector2(112, 112);
        // An empty shortCode hides the icon, but the name and description lookups still run with
        // it.
        if (item.shortCode != string.Empty)
        {
            IconDetail.gameObject.SetActive(true);
            IconDetail.sprite = AssetBundleController.Instance.LoadFromBundleItem("items_" + item.shortCode);
        }
        else
        {
            IconDetail.gameObject.SetActive(false);
        }
        NameDetail.text = Language.GetKey(item.shortCode);
        DescriptionDetail.text = Language.GetKey(item.shortCode + "_DES");
    }

    /// <summary>
    /// Resets the detail item.
    /// </summary>
    public void ResetDetailItem()
    {
        IconDetail.sprite = null;
        NameDetail.text = string.Empty;
        DescriptionDetail.text = string.Empty;
    }
    #endregion

    #region IAP SHOP - CASH SHOP

    /// <summary>
    /// Inits the cash shop.
    /// </summary>
    public void InitCashShop()
    {
        ResetListCashShop();
        int count = DataManager.Instance.ListItemCashShop.Count;
        // List.Sort without a comparer uses the model's default comparison, and the UI is built in
        // that sorted order.
        DataManager.Instance.ListItemCashShop.Sort();
        for (int i = 0; i < count; i++)
        {
            GameObject itemHolder = (GameObject)Instantiate(ItemShopPrf[0]);
            itemHolder.transform.SetParent(ParentItem[0]);
            itemHolder.transform.localScale = Vector3.one;
            ListItemCashShop.Add(itemHolder.GetComponent<ItemCashShop>());
            itemHolder.GetComponent<ItemCashShop>().SetData(DataManager.Instance.ListItemCashShop[i]);
        }

        //Update size for scroll view
        if ((count / 4) > 4)
        {
            float ScrollPanelLength = (Mathf.RoundToInt(count / 4) + 1) * 272;
            ParentItem[0].GetComponent<RectTransform>().sizeDelta = new Vector2(960, ScrollPanelLength);
            ParentItem[0].localPosition = new Vector3(-269, -ScrollPanelLength / 2, 0);

        }
    }

    /// <summary>
    /// Fill data store when user click on one of the item Cash shop or IAP shop
    /// </summary>
    /// <param name="item">Item.</param>
    public void FillDataItemDetailCashShop(ItemCashShopModel item)
    {
        // set all item shop background off
        for (int i = 0; i < ListItemCashShop.Count; i++)
        {
            ListItemCashShop[i].BackGroundItem.sprite = bgItemOff;
        }
        IconDetail.rectTransform.sizeDelta = new Vector2(112, 112);
        if (item.shortCode != string.Empty)
        {
            IconDetail.gameObject.SetActive(true);
            IconDetail.sprite = AssetBundleController.Instance.LoadFromBundleItem("items_" + item.shortCode);
        }
        else
        {
            IconDetail.gameObject.SetActive(false);
        }
        NameDetail.text = Language.GetKey(item.shortCode);
        // The stat lines come from two separate if-else chains, so at most two lines are added.
        // The first is the first positive value of Atk, HP, Def, FireRate, Agi, ManaRenge, and the
        // second the first of Mana, Speed, DefRegen, Crit. For example, Atk 12.7, HP 50 and Mana 5
        // give "Atk: +12" and "Mana: +5", since the int cast truncates. Agi is printed without the
        // cast, and Speed and DefRegen have no plus sign.
        string descriptionText = Language.GetKey(item.shortCode + "_DES") + "\n";
        StringBuilder stringDescription = new StringBuilder();

       
        stringDescription.Append(descriptionText);

        if (item.Atk > 0)
            stringDescription.Append("Atk: +" + ((int)item.Atk).ToString() + "\n");
        else
        if (item.HP > 0)
            stringDescription.Append("HP: +" + ((int)item.HP).ToString() + "\n");
        else
        if (item.Def > 0)
            stringDescription.Append("Def: +" + ((int)item.Def).ToString() + "\n");
        else
        if (item.FireRate > 0)
            stringDescription.Append("FireRate: +" + ((int)item.FireRate).ToString() + "\n");
        else
        if (item.Agi > 0)
            stringDescription.Append("Agi: +" + item.Agi.ToString() + "\n");
        else
        if (item.ManaRenge > 0)
            stringDescription.Append("ManaRenge: +" + ((int)item.ManaRenge).ToString() + "\n");

        if (item.Mana > 0)
            stringDescription.Append("Mana: +" + ((int)item.Mana).ToString() + "\n");
        else
        if (item.Speed > 0)
            stringDescription.Append("Speed: " + ((int)item.Speed).ToString() + "\n");
        else
        if (item.DefRegen > 0)
            stringDescription.Append("DefRegen: " + ((int)item.DefRegen).ToString() + "\n");
        else
        if (item.Crit > 0)
            stringDescription.Append("Crit: +" + ((int)item.Crit).ToString() + "\n");

        DescriptionDetail.text = stringDescription.ToString();
    }
    #endregion

    #region IAP SHOP

    /// <summary>
    /// Inits the IAP shop.
    /// </summary>
    public void InitIAPShop()
    {
        // The IAP list is rebuilt from scratch in DataManager order, which CheckEnableTab relies
        // on when it selects entry 0.
        ResetListIAP();
        int count = DataManager.Instance.ListItemIAP.Count;
        for (int i = 0; i < DataManager.Instance.ListItemIAP.Count; i++)
        {
            ItemIAPModel item = DataManager.Instance.ListItemIAP[i];
            GameObject itemShop = (GameObject)Instantiate(ItemShopPrf[1]);
            itemShop.transform.SetParent(ParentItem[1]);
            itemShop.transform.localScale = Vector3.one;
            ListItemIAP.Add(itemShop.GetComponent<ItemIAP>());
            itemShop.GetComponent<ItemIAP>().SetData(item);
        }
    }

    /// <summary>
    /// Fill detail data item IAP
    /// </summary>
    public void FillDataItemDetailIAPShop(ItemIAPModel item)
    {
        // set all item shop background off
        for (int i = 0; i < ListItemIAP.Count; i++)
        {
            ListItemIAP[i].BackGroundItem.sprite = bgItemOff;
        }
        // IAP icons use a larger fixed size than the 112 by 112 of cash items. Their sprite is
        // loaded by shortCode alone, without the "items_" prefix.
        IconDetail.rectTransform.sizeDelta = new Vector2(163.2f, 156.8f);
        IconDetail.gameObject.SetActive(true);
        IconDetail.sprite = AssetBundleController.Instance.LoadFromBundleItem(item.shortCode);
        NameDetail.text = Language.GetKey(item.shortCode);
        DescriptionDetail.text = Language.GetKey(item.shortCode + "_DES");
    }
    #endregion
}
