/*
 * Toggles TrapSpike, Spine animation and box collider on this object and on its descendants as its
 * renderer enters or leaves camera view.
 */
using UnityEngine;
using Spine.Unity;
public class TrapPikeMn : MonoBehaviour
{
    private void OnBecameInvisible()
    {
        gameObject.GetComponent<TrapSpike>().enabled = false;
        gameObject.GetComponent<SkeletonAnimation>().enabled = false;
        gameObject.GetComponent<BoxCollider2D>().enabled = false;

        // The array also holds this object's own Transform and every active descendant at any
        // depth, so each of them must carry all three components, or a null reference stops the
        // loop partway.
        Transform[] children = GetComponentsInChildren<Transform>();
        foreach (Transform child in children)
        {
            child.gameObject.GetComponent<TrapSpike>().enabled = false;
            child.gameObject.GetComponent<SkeletonAnimation>().enabled = false;
            child.gameObject.GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    private void OnBecameVisible()
    {
        gameObject.GetComponent<TrapSpike>().enabled = true;
        gameObject.GetComponent<SkeletonAnimation>().enabled = true;
        gameObject.GetComponent<BoxCollider2D>().enabled = true;

        Transform[] children = GetComponentsInChildren<Transform>();
        foreach (Transform child in children)
        {
            child.gameObject.GetComponent<TrapSpike>().enabled = true;
            child.gameObject.GetComponent<SkeletonAnimation>().enabled = true;
            child.gameObject.GetComponent<BoxCollider2D>().enabled = true;
        }
    }

}
