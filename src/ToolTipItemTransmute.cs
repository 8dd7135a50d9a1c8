/*
 * Clicking the button requests map drop data for the material in shortCode, and does nothing while
 * the code is empty.
 */
using UnityEngine;

public class ToolTipItemTransmute : MonoBehaviour
{
    public string shortCode;
    public UIButton button;

    void Start()
    {
        button.SetUpEvent(OnClick);
    }

    void OnClick()
    {
        if (shortCode != string.Empty)
            RequestData.Instance.GetMapDropMaterial(shortCode);
    }

}
