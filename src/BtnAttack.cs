/*
 * Maps pointer down to one attack call plus a held flag, and pointer up to clearing that flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BtnAttack : MonoBehaviour,IPointerUpHandler,IPointerDownHandler
{
    // Static singleton property
    public static BtnAttack Instance
    {
        get
        {
            // Instance is required for the first time, we look for it
            if (_instance == null)
            {
                // Searches the scene only while no instance is cached, and returns null if no
                // BtnAttack exists.
                _instance = FindObjectOfType<BtnAttack>();
            }

            return _instance;
        }
    }
    private static BtnAttack _instance;

    public bool isAutoAttack;
    public void OnPointerDown(PointerEventData Point)
    {
        // A second press before release fires no extra attack.
        if(!isAutoAttack)
        {
            UIGamePlayController.Instance.OnBtnAttackClick();
        }
        isAutoAttack = true;

    }

    public void OnPointerUp(PointerEventData Point)
    {
        isAutoAttack = false;
    }
}
