/*
 * Deactivates the torch's first child while the torch is off screen and reactivates it when seen.
 */
using UnityEngine;

public class ObjTorchMn : MonoBehaviour {

    private void OnBecameInvisible()
    {
        gameObject.transform.GetChild(0).gameObject.SetActive(false);
    }

    private void OnBecameVisible()
    {
        gameObject.transform.GetChild(0).gameObject.SetActive(true);
    }
}
