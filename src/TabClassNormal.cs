/*
 * Class filter tab in the transmute screen. The GameObject's own name serves as the class key. A
 * click clears the material list, stores that class, and reruns the filter with the current type.
 * It then highlights the matching top button, scaling it to 1.1 with full text alpha, while every
 * other button gets scale 1 and 0.4 alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabClassNormal : MonoBehaviour {
    UIButton TabNormal;

    void Awake()
    {
        TabNormal = GetComponent<UIButton>();
    }

    void Start()
    {
        TabNormal.SetUpEvent(TabOnclick);
    }

    public void TabOnclick()
    {
        UITransmute.Instance.ResetListItemmaterial();
        // name here is this GameObject's name, so renaming the object changes the class value
        // passed to the filter.
        UITransmute.Instance.CurrentClass = name;
        UITransmute.Instance.ClassAndTypeFilter(UITransmute.Instance.CurrentClass, UITransmute.Instance.CurrentType);
        for (int i = 0; i < UITransmute.Instance.NormarlTopButton.Length; i++)
        {
            GameObject go = UITransmute.Instance.NormarlTopButton[i];
            // Buttons are matched by GameObject name, so the tab and its top button must carry the
            // same name to be highlighted.
            if (name == go.name)
            {
				go.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                go.GetComponentInChildren<Text>().color = new Color(1,1,1, 1);
            }
            else
            {
                go.transform.localScale = Vector3.one;
                go.GetComponentInChildren<Text>().color = new Color(1,1,1, 0.4f);
            }
        }
    }

}
