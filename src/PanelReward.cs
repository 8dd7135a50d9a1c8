/*
 * Shows the items won from a chest. InitItem pushes the opened-chest panel onto the menu stack,
 * replaces the entries under Content and creates one VictoryUIItem per item. Confirm hides this
 * panel and the chest animation, re-requests the inventory and pops the stack.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelReward : MonoBehaviour
{
    public GameObject Content;
    public GameObject itemPrefabs;
    public UIButton BtnConfirm;
    GameObject goItem;
    // Start is called before the first frame update
    void Start()
    {
        BtnConfirm.SetUpEvent(ConfirmClick);

    }

    public void InitItem(List<ItemIngame> listItem)
    {
        UIMainMenu.Instance.CurrentUI.Push(HOME_PANEL_UI.panelOpenedChest);
        foreach (Transform itemCarousel in Content.transform)
        {
            // Destroy takes effect at frame end, so the old children are still under Content while
            // the new ones are added.
            Destroy(itemCarousel.gameObject);
        }
        for (int i = 0; i < listItem.Count; i++)
        {
            goItem = Instantiate(itemPrefabs);
            goItem.transform.SetParent(Content.transform);
            goItem.transform.localScale = new Vector3(1f, 1f, 1f);
            goItem.GetComponent<VictoryUIItem>().SetUpData(listItem[i]);
        }
    }

    public void ConfirmClick()
    {
        gameObject.SetActive(false);
        UIMainMenu.Instance.OpenChestAnimation.OnHide();
        RequestData.Instance.GetInventory();
        UIMainMenu.Instance.CurrentUI.Pop();
    }
}
