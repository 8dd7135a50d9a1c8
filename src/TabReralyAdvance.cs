/*
 * Handles one tab in advance mode. The tab's GameObject name is parsed as an integer and stored as
 * the current rarely value, and the list is refiltered with the current type. Each button in
 * AdvanceTopButton is then restyled: the clicked one is scaled to 1.1 and its label gets a
 * full-opacity colour. The others go back to scale 1 and get the same hue at 0.4 alpha.
 */
using UnityEngine;

public class TabReralyAdvance : MonoBehaviour
{
    private UIButton TabAdvance;
    void Awake()
    {
        TabAdvance = GetComponent<UIButton>();
    }
    // Use this for initialization
    void Start()
    {
        TabAdvance.SetUpEvent(TabOnclick);
    }
    public void TabOnclick()
    {
        // The GameObject name must be an integer string such as "3", or int.Parse throws a
        // FormatException and the rest of the click is skipped.
        UITransmute.Instance.CurrentRarely =int.Parse(gameObject.name);
        UITransmute.Instance.RarelyAndTypeFilter(UITransmute.Instance.CurrentRarely,UITransmute.Instance.CurrentType);
        // Every button is restyled on each click, so exactly one tab looks selected afterwards,
        // assuming names are unique.
        for (int i = 0; i < UITransmute.Instance.AdvanceTopButton.Length; i++)
        {
            var go = UITransmute.Instance.AdvanceTopButton[i];
            if (gameObject.name == go.name)
            {
                go.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                go.GetComponentInChildren<UnityEngine.UI.Text>().color=ColorTabOn(go.name);
            }
            else
            {
                go.transform.localScale = Vector3.one;
                go.GetComponentInChildren<UnityEngine.UI.Text>().color = ColorTabOff(go.name);
            }
        }
    }
    /// <summary>
    /// Maps a tab name to its selected label colour at alpha 1. Names "2" to "6" get their own hue,
    /// for example "3" gives (0, 0.5, 1, 1). Any other name falls back to white.
    /// </summary>
    Color ColorTabOn(string name)
    {
        switch (name)
        {
            case "2": return new Color(0,1,0,1);
            case "3": return new Color(0,0.5f, 1, 1);
            case "4": return new Color(1, 0, 1, 1);
            case "5": return new Color(1, 0.5f, 0, 1);
            case "6": return new Color(1, 0, 0, 1);
            default: return new Color(1f, 1f, 1f, 1f);
        }
    }
    /// <summary>
    /// Uses the same hues as ColorTabOn but with alpha 0.4, so unselected tabs look dimmed. For
    /// example "5" gives (1, 0.5, 0, 0.4), and an unknown name gives white at 0.4.
    /// </summary>
    Color ColorTabOff(string name)
    {
        switch (name)
        {
            case "2": return new Color(0, 1, 0, 0.4f);
            case "3": return new Color(0, 0.5f, 1,0.4f);
            case "4": return new Color(1, 0, 1, 0.4f);
            case "5": return new Color(1, 0.5f, 0, 0.4f);
            case "6": return new Color(1, 0, 0, 0.4f);
            default: return new Color(1f, 1f, 1f, 0.4f);
        }
    }
}
