/*
 * Off screen, turns off the box collider and deactivates each direct child; back on screen,
 * re-enables the collider and activates all children, including ones inactive before.
 */
using UnityEngine;

public class ObjDungeonMn : MonoBehaviour
{
    private void OnBecameInvisible()
    {
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
    }

    private void OnBecameVisible()
    {
        gameObject.GetComponent<BoxCollider2D>().enabled = true;
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }
    }
}
