/*
 * Disables the grass's box collider and Grass script while off screen and re-enables both once a
 * camera renders it.
 */
using UnityEngine;

public class GrassMn : MonoBehaviour
{
    private void OnBecameInvisible()
    {
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        gameObject.GetComponent<Grass>().enabled = false;
    }

    private void OnBecameVisible()
    {
        gameObject.GetComponent<BoxCollider2D>().enabled = true;
        gameObject.GetComponent<Grass>().enabled = true;
    }
}
