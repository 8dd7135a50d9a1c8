/*
 * Shrinks the listed UI transforms to 85% once, in Awake, on screens at least twice as wide as
 * they are tall.
 */
using UnityEngine;

public class ResolutionUI : MonoBehaviour {

    public Transform[] UIChange;
    private int previousWidth;
    private int previousHeight;
    private void Awake()
    {
        this.previousWidth = Screen.width;
        this.previousHeight = Screen.height;
        // Integer division truncates the ratio: 2340/1080 gives 2 and scales, while 2000/1080
        // gives 1 and does not.
        if (previousWidth / previousHeight >= 2)
        {
            for (var i = 0; i < UIChange.Length; i++)
            {
                if (UIChange[i] != null)
                {
                    UIChange[i].localScale = new Vector3(0.85f, 0.85f, 0.85f);
                }
            }
        }
    }
}
