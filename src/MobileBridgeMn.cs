/*
 * Disables the MobileBridge script while no camera renders it and re-enables it when visible.
 */
using UnityEngine;

public class MobileBridgeMn : MonoBehaviour
{
    private void OnBecameInvisible()
    {
        gameObject.GetComponent<MobileBridge>().enabled = false;
    }

    private void OnBecameVisible()
    {
        gameObject.GetComponent<MobileBridge>().enabled = true;
    }
}
