/*
 * Enables the cannon trap's behaviour, Spine animation and box collider while its renderer is seen
 * by a camera, and disables all three when it leaves every camera's view.
 */
using UnityEngine;
using Spine.Unity;
public class TrapCannonMn : MonoBehaviour
{
    private void OnBecameInvisible()
    {
        gameObject.GetComponent<TrapCannon>().enabled = false;
        gameObject.GetComponent<SkeletonAnimation>().enabled = false;
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
    }

    private void OnBecameVisible()
    {
        gameObject.GetComponent<TrapCannon>().enabled = true;
        gameObject.GetComponent<SkeletonAnimation>().enabled = true;
        gameObject.GetComponent<BoxCollider2D>().enabled = true;
    }
}
