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
    public void SetUpData(int Index, float Cvalue, float NValue,string text)
    {
        Background.SetActive(Index % 2 == 0);

        if (Cvalue == 0 && NValue == 0)
        {
            Arrow.SetActive(false);
            txtUnlock.gameObject.SetActive(true);
            txtUnlock.text = Language.GetKey(text);
        }
        else
        {
            Arrow.SetActive(true);
            txtUnlock.gameObject.SetActive(false);
            NextValue.text = ((int)NValue).ToString();
            CurrentValue.text = ((int)Cvalue).ToString();
            txtDes.text = text;
        }

    }
}
