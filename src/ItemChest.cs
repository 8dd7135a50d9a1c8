/*
 * A tile of the shop's chest row: an item the player holds for use in a level, with its count.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemChest : MonoBehaviour
{
    public Image Icon;
    public Text Number;
    public string shortCode;

    public void SetData(string shortCode, int number)
    {
        this.shortCode = shortCode;
        Icon.sprite = AssetBundleController.Instance.LoadFromBundleItem("items_" + shortCode);
        Number.text = number.ToString();
    }
}
