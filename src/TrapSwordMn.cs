using UnityEngine;
using Spine.Unity;
public class TrapSwordMn : MonoBehaviour
{
    private SkeletonAnimation SkeletonAnimation;

    private void Awake()
    {
        this.SkeletonAnimation = this.gameObject.GetComponent<SkeletonAnimation>();
        this.SkeletonAnimation.enabled = false;
    }

    private void OnBecameInvisible()
    {
        this.SkeletonAnimation.enabled = false;

        foreach (Transform item in transform)
        {
            item.gameObject.GetComponent<BoxCollider2D>().enabled = false;
            var trapSword = item.gameObject.GetComponent<TrapSword>();
            if (trapSword.isActiveAndEnabled)
            {
                trapSword.enabled = false;
            }
        }
    }

    private void OnBecameVisible()
    {
        this.SkeletonAnimation.enabled = true;

        foreach (Transform item in transform)
        {
            item.gameObject.GetComponent<BoxCollider2D>().enabled = true;
            var trapSword = item.gameObject.GetComponent<TrapSword>();
            if (!trapSword.isActiveAndEnabled)
            {
                trapSword.enabled = true;
            }
        }
    }

}
