/*
 * Pauses the TrapSword script and its box collider when no camera renders the trap, and resumes
 * both when it is visible again.
 */
using UnityEngine;

public class SwordMn : MonoBehaviour
{
    private void OnBecameInvisible()
    {
        gameObject.GetComponent<TrapSword>().enabled = false;
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
    }

    private void OnBecameVisible()
    {
        gameObject.GetComponent<TrapSword>().enabled = true;
        gameObject.GetComponent<BoxCollider2D>().enabled = true;
    }
}
