/*
 * Fills one row of a level-up list: even indexes show the background, and a row whose current and
 * next values are both zero becomes an unlock line with localized text instead of a value
 * comparison.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelUpItemContent : MonoBehaviour
{

    public GameObject Arrow;
    public GameObject Background;
    public Text NextValue;
    public Text CurrentValue;
    public Text txtDes;
    public Text txtUnlock;
    public void SetUpData(int Index, float current, float next,string description)
    {
        Background.SetActive(Index % 2 == 0);

        if (current == 0 && next == 0)
        {
            Arrow.SetActive(false);
            txtUnlock.gameObject.SetActive(true);
            txtUnlock.text = Language.GetKey(description);
        }
        else
        {
            Arrow.SetActive(true);
            txtUnlock.gameObject.SetActive(false);
            // The int casts truncate, so current 3.7 and next 5 show as "3" and "5".
            NextValue.text = ((int)next).ToString();
            CurrentValue.text = ((int)current).ToString();
            txtDes.text = description;
        }

    }
}
