/*
 * Pauses the bow trap off screen: the TrapBow script and Spine animation on the object, plus the
 * BulletTrapCannon and BoneFollower on each direct child, are disabled when invisible and
 * re-enabled when visible.
 */
using UnityEngine;

public class TrapBowMn : MonoBehaviour {

    private void OnBecameInvisible()
    {
        gameObject.GetComponent<TrapBow>().enabled = false;
        gameObject.GetComponent<Spine.Unity.SkeletonAnimation>().enabled = false;
        // Each direct child must carry both a BulletTrapCannon and a BoneFollower, or this loop
        // fails on it.
        foreach (Transform child in transform)
        {
            child.gameObject.GetComponent<BulletTrapCannon>().enabled = false;
            child.gameObject.GetComponent<Spine.Unity.BoneFollower>().enabled = false;
        }
    }

    private void OnBecameVisible()
    {
        gameObject.GetComponent<TrapBow>().enabled = true;
        gameObject.GetComponent<Spine.Unity.SkeletonAnimation>().enabled = true;
        foreach (Transform child in transform)
        {
            child.gameObject.GetComponent<BulletTrapCannon>().enabled = true;
            child.gameObject.GetComponent<Spine.Unity.BoneFollower>().enabled = true;
        }
    }
}
