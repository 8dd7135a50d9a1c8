/*
 * Stops the Birdge script, its Spine animation and its box collider when no camera renders the
 * bridge, and restarts all three when it comes back into view.
 */
using UnityEngine;

public class BridgeMn : MonoBehaviour
{
    private void OnBecameInvisible()
    {
        gameObject.GetComponent<Birdge>().enabled = false;
        gameObject.GetComponent<Spine.Unity.SkeletonAnimation>().enabled = false;
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
    }
    private void OnBecameVisible()
    {
        gameObject.GetComponent<Birdge>().enabled = true;
        gameObject.GetComponent<Spine.Unity.SkeletonAnimation>().enabled = true;
        gameObject.GetComponent<BoxCollider2D>().enabled = true;
    }
}
