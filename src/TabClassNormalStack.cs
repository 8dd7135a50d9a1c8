/*
 * Handles one stack tab in normal mode. A click stores this object's name as the current stack on
 * the UITransmute singleton and refilters the item list by that stack and the current type. It
 * then enlarges and lights up the matching button among the stack buttons, dims the others, and
 * clears the selected-material panel.
 */
using UnityEngine;

public class TabClassNormalStack : MonoBehaviour
{
    private UIButton TabNormalStack;
    public UnityEngine.UI.Image Item;
    void Awake()
    {
        // The UIButton must sit on the same GameObject; Start relies on this reference.
        TabNormalStack = GetComponent<UIButton>();
    }
    // Use this for initialization
    void Start()
    {
        TabNormalStack.SetUpEvent(TabOnclick);
    }
    public void TabOnclick()
    {
        UITransmute.Instance.CurrentStack = gameObject.name;
        UITransmute.Instance.StackAndTypeFilter(UITransmute.Instance.CurrentStack, UITransmute.Instance.CurrentType);
        // IconStackTopOn and IconStackTopOff are indexed by the same i as NormarlStackTopButton,
        // so all three arrays must line up and the icon arrays must be at least as long. Buttons
        // are matched by GameObject name, so names must be unique.
        for (int i = 0; i < UITransmute.Instance.NormarlStackTopButton.Length; i++)
        {
            var go = UITransmute.Instance.NormarlStackTopButton[i];
            if (gameObject.name == go.name)
            {
                go.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                go.GetComponent<TabClassNormalStack>().Item.sprite = UITransmute.Instance.IconStackTopOn[i];
            }
            else
            {
                go.transform.localScale = Vector3.one;
                go.GetComponent<TabClassNormalStack>().Item.sprite = UITransmute.Instance.IconStackTopOff[i];
            }
        }
        UITransmute.Instance.ResetListItemmaterial();
    }
}
