/*
 * Inventory tab button that identifies its tab by its GameObject name. A click asks UIInventory to
 * switch to that tab. It then enlarges the matching tab button to 1.1 with opaque text and resets
 * the others to scale 1 with 40% opaque text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabTopIventory : MonoBehaviour
{
    UIButton btnTabTop;
    void Awake()
    {
        btnTabTop = GetComponent<UIButton>();
    }

    void Start()
    {
        btnTabTop.SetUpEvent(TabOnclick);
    }

    public void TabOnclick()
    {
        UIMainMenu.Instance.UIInventory.ChangeTab(gameObject.name);

        for (int i = 0; i < UIMainMenu.Instance.UIInventory.TabButton.Length; i++)
        {
            GameObject item = UIMainMenu.Instance.UIInventory.TabButton[i];
            if (gameObject.name == item.name)
            {
                item.transform.localScale = new Vector3(1.1f,1.1f,1.1f);
                item.GetComponentInChildren<Text>().color = new Color(1,1,1,1);
            }
            else
            {
            item.transform.localScale = Vector3.one;
                item.GetComponentInChildren<Text>().color = new Color(1,1,1,0.4f);

            }
        }
    }
}
