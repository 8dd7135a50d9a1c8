/*
 * Represents one normal transmute recipe in a list. SetData stores the recipe model and loads its
 * item sprite. CheckEnoughtMaterial tints the entry grey or white depending on DataManager's
 * material check. A click pushes the recipe into the shared UITransmute singleton. The button is
 * fetched in Awake and wired in Start. Both CheckEnoughtMaterial and ItemClick read
 * itemNormalModel, so SetData has to run before either is called.
 */
using UnityEngine;
using UnityEngine.UI;
public class ItemNormal : MonoBehaviour {

    public Image bgItem;
    public Image Item;
    public UIButton BtnItemClick;
    public ItemNormalTransmuteModel itemNormalModel;
    void Awake()
    {
        BtnItemClick = GetComponent<UIButton>();
    }
    public void Start()
    {
        BtnItemClick.SetUpEvent(ItemClick);
    }
    public void SetData(ItemNormalTransmuteModel item)
    {
        itemNormalModel = item;
        Item.sprite = AssetBundleController.Instance.LoadFromBundleItem("items_" + item.shortCode);
    }

    public void CheckEnoughtMaterial()
    {
        if (!DataManager.Instance.CheckITenEnoughMaterial(itemNormalModel.shortCode))
        {
            // The same 0.37 grey is applied to icon and background so the entry looks disabled as
            // a whole; the else branch restores white so the sprites show their own colors.
            Item.color = new Color(0.37f, 0.37f, 0.37f, 1);
            bgItem.color = new Color(0.37f, 0.37f, 0.37f, 1);
        }
        else
        {
            Item.color = Color.white;
            bgItem.color = Color.white;
        }
    }
    public void ItemClick()
    {
        // The materials list is cleared first, then the recipe's materials are requested, and only
        // then is the detail panel filled, so the panel is built from this recipe's request.
        UITransmute.Instance.ResetListItemmaterial();
        RequestData.Instance.GetMaterialNormalTransmute(itemNormalModel.shortCode);
        UITransmute.Instance.FillDataItemDetail();
        bgItem.sprite = UITransmute.Instance.OnOfBg[1];
        UITransmute.Instance.txtGold.text = itemNormalModel.gold.ToString();
        UITransmute.Instance.currentShortCode = itemNormalModel.shortCode; 
        UITransmute.Instance.ItemMark.sprite = AssetBundleController.Instance.LoadFromBundleItem("items_" + itemNormalModel.shortCode);
        // The loop walks every piece slot in the panel, but only slots with an index below the
        // recipe's ingredient count are written; the remaining slots are not touched here.
        for (int i = 0; i < UITransmute.Instance.ListItemPieces.Length; i++)
        {
            if (i < itemNormalModel.ListItem.Count)
            {
                // set short code for tooltip
                UITransmute.Instance.ListItemPieces[i].GetComponentInParent<ToolTipItemTransmute>().shortCode = itemNormalModel.ListItem[i].ItemType;
                UITransmute.Instance.ListItemPieces[i].sprite = AssetBundleController.Instance.LoadFromBundleItem("items_" + itemNormalModel.ListItem[i].ItemType);
                // Shows the required amount after a slash, for example an ingredient with Number 3
                // displays "/3".
                UITransmute.Instance.ListMaxItems[i].text = "/" + itemNormalModel.ListItem[i].Number;
            }
        }
    }
}
