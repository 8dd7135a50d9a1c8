/*
 * Enables the mini cannon's behaviour and Spine animation when its renderer becomes visible and
 * disables them when it leaves view. The box collider is only switched on here and stays enabled
 * while hidden.
 */
using UnityEngine;
using Spine.Unity;

public class TrapcannonminiMn : MonoBehaviour
{

    private void OnBecameInvisible()
    {
        gameObject.GetComponent<TrapCannonMini>().enabled = false;
        gameObject.GetComponent<SkeletonAnimation>().enabled = false;
    }

    private void OnBecameVisible()
    {
        gameObject.GetComponent<TrapCannonMini>().enabled = true;
        gameObject.GetComponent<SkeletonAnimation>().enabled = true;
        gameObject.GetComponent<BoxCollider2D>().enabled = true;
    }
}
