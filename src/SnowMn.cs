/*
 * Turns the box collider off while off screen and back on once rendered again.
 */
using UnityEngine;

public class SnowMn : MonoBehaviour
{
    private void OnBecameInvisible()
    {
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
    }

    private void OnBecameVisible()
    {
        gameObject.GetComponent<BoxCollider2D>().enabled = true;
    }
}
