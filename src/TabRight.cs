/*
 * Handles one right-side type tab. A click clears the material selection and stores this object's
 * name as the current type. In normal mode, "Equipment" shows the stack tab row and clicks its
 * first tab, while "Book" shows the class tab row, resets the class to "All" and clicks its first
 * class tab. It then runs the rarely filter. Finally it swaps background and icon sprites so only
 * the tab whose name matches this one looks active.
 */
using UnityEngine;

public class TabRight : MonoBehaviour
{
    private UIButton btnTabRight;
    public UnityEngine.UI.Image BgItem;
    public UnityEngine.UI.Image Item;
    void Awake()
    {
        btnTabRight = GetComponent<UIButton>();
    }
    // Use this for initialization
    void Start()
    {
        btnTabRight.SetUpEvent(TabOnclick);
    }
    public void TabOnclick()
    {
        // Clearing comes first, so the old selection is gone before the new type's list is shown.
        UITransmute.Instance.ResetListItemmaterial();
        UITransmute.Instance.CurrentType = gameObject.name;
        if (UITransmute.Instance.CurrentType == "Equipment" && UITransmute.Instance.ModeTransmute == "Normal")
        {
            // The first stack tab's click overwrites CurrentStack with its own name and filters by
            // stack and by the type just set above.
            UITransmute.Instance.CurrentStack = "Weapon";      
            UITransmute.Instance.ListButtonNormalStack.SetActive(true);
            UITransmute.Instance.ListButtonNormal.SetActive(false);           
            UITransmute.Instance.NormarlStackTopButton[0].GetComponent<TabClassNormalStack>().TabOnclick();
        }
        if (UITransmute.Instance.CurrentType == "Book" && UITransmute.Instance.ModeTransmute == "Normal")
        {
            UITransmute.Instance.ListButtonNormalStack.SetActive(false);
            UITransmute.Instance.ListButtonNormal.SetActive(true);
            // The class is reset before the first class tab is clicked, so a class picked earlier
            // does not carry over.
            UITransmute.Instance.CurrentClass = "All";
            UITransmute.Instance.NormarlTopButton[0].GetComponent<TabClassNormal>().TabOnclick();
        }
        // This runs in every mode and for every type, after any of the branches above.
        UITransmute.Instance.RarelyAndTypeFilter(UITransmute.Instance.CurrentRarely, UITransmute.Instance.CurrentType);
        // BgItem and Item are optional on each tab and are null-checked. IconRightTabOn and
        // IconRightTabOff are indexed by the same i as btnTabRight, so they must be at least as
        // long.
        for (int i = 0; i < UITransmute.Instance.btnTabRight.Length; i++)
        {
            var go = UITransmute.Instance.btnTabRight[i];
            
            if (gameObject.name == go.name)
            {
                if(go.GetComponent<TabRight>().BgItem!=null)
                    go.GetComponent<TabRight>().BgItem.sprite = UITransmute.Instance.RightTabOn;
                if (go.GetComponent<TabRight>().Item != null)
                    go.GetComponent<TabRight>().Item.sprite = UITransmute.Instance.IconRightTabOn[i];
            }
            else
            {
                if (go.GetComponent<TabRight>().BgItem != null)
                    go.GetComponent<TabRight>().BgItem.sprite = UITransmute.Instance.RightTabOff;
                if (go.GetComponent<TabRight>().Item != null)
                    go.GetComponent<TabRight>().Item.sprite = UITransmute.Instance.IconRightTabOff[i];
            }
        }
    }
}
