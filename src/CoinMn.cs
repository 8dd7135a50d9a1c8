/*
 * Suspends a pickup while off screen by disabling its InGameItemController, Spine animation and
 * circle collider, so the disabled collider reports no contacts, and re-enables all three when
 * seen again.
 */
using UnityEngine;

public class CoinMn : MonoBehaviour {

    private void OnBecameInvisible()
    {
        gameObject.GetComponent<InGameItemController>().enabled = false;
        gameObject.GetComponent<Spine.Unity.SkeletonAnimation>().enabled = false;
        gameObject.GetComponent<CircleCollider2D>().enabled = false;
    }

    private void OnBecameVisible()
    {
        gameObject.GetComponent<InGameItemController>().enabled = true;
        gameObject.GetComponent<Spine.Unity.SkeletonAnimation>().enabled = true;
        gameObject.GetComponent<CircleCollider2D>().enabled = true;
    }
}
