/*
 * Pauses a collapsing bridge off screen: the BridgeCollapsed script, its Spine animation and its
 * box collider are disabled when the renderer becomes invisible and all re-enabled when it is seen
 * again.
 */
using UnityEngine;

public class BridgeCollapMn : MonoBehaviour {

    private void OnBecameInvisible()
    {
        gameObject.GetComponent<BridgeCollapsed>().enabled = false;
        gameObject.GetComponent<Spine.Unity.SkeletonAnimation>().enabled = false;
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
    }

    private void OnBecameVisible()
    {
        gameObject.GetComponent<BridgeCollapsed>().enabled = true;
        gameObject.GetComponent<Spine.Unity.SkeletonAnimation>().enabled = true;
        gameObject.GetComponent<BoxCollider2D>().enabled = true;
    }
}
