/*
 * Fills one inventory slot from an InventoryModel. A click sends that stored model to
 * UIInventory's detail view and swaps the slot background to OnOfBg[1].
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemInventory : MonoBehaviour
{
    [SerializeField] private Image IconItem;
    public Image IconBackground;
    public Text ItemLabel;
    public InventoryModel ItemInventortParameter;

    private void Start()
    {
    }

    private void Awake()
    {
    }


    public void SetData(InventoryModel itemInventortParameter)
    {
        ItemInventortParameter = itemInventortParameter;
        // An empty short code clears the icon instead of asking the bundle for the bare "items_"
        // name.
        if (itemInventortParameter.shortCode != string.Empty)
        {
            IconItem.sprite = AssetBundleController.Instance.LoadFromBundleItem("items_" + itemInventortParameter.shortCode);
        }
        else
        {
            IconItem.sprite = null;
        }

        ItemLabel.text = itemInventortParameter.number.ToString();
    }

    public void ItemClick()
    {
        UIInventory.Instance.FillDataItemDetail(ItemInventortParameter);
        IconBackground.sprite = UIInventory.Instance.OnOfBg[1];
    }
}
