/*
 * Disables the Stone script while off screen and re-enables it when visible.
 */
using UnityEngine;

public class StoneMn : MonoBehaviour
{
    private void OnBecameInvisible()
    {
        gameObject.GetComponent<Stone>().enabled = false;
    }

    private void OnBecameVisible()
    {
        gameObject.GetComponent<Stone>().enabled = true;
    }
}
