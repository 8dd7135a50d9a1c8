/*
 * Runs the sword trap's Spine animation, and each direct child's box collider and TrapSword, only
 * while this object's renderer is in camera view. Every direct child must have both components.
 */
using UnityEngine;
using Spine.Unity;
public class TrapSwordMn : MonoBehaviour
{
    private SkeletonAnimation skeletonAnimation;

    private void Awake()
    {
        // The animation starts disabled and is first switched on by OnBecameVisible.
        this.skeletonAnimation = this.gameObject.GetComponent<SkeletonAnimation>();
        this.skeletonAnimation.enabled = false;
    }

    private void OnBecameInvisible()
    {
        this.skeletonAnimation.enabled = false;

        foreach (Transform item in transform)
        {
            item.gameObject.GetComponent<BoxCollider2D>().enabled = false;
            var trapSword = item.gameObject.GetComponent<TrapSword>();
            // isActiveAndEnabled is also false for a child whose GameObject is inactive, so that
            // child's TrapSword is left unchanged here.
            if (trapSword.isActiveAndEnabled)
            {
                trapSword.enabled = false;
            }
        }
    }

    private void OnBecameVisible()
    {
        this.skeletonAnimation.enabled = true;

        foreach (Transform item in transform)
        {
            item.gameObject.GetComponent<BoxCollider2D>().enabled = true;
            var trapSword = item.gameObject.GetComponent<TrapSword>();
            // This also sets enabled on a TrapSword whose GameObject is inactive, because
            // isActiveAndEnabled is false for it.
            if (!trapSword.isActiveAndEnabled)
            {
                trapSword.enabled = true;
            }
        }
    }

}
