/*
 * Enables TrapCannonMini2 and the Spine animation when the renderer becomes visible and disables
 * them when it leaves view. The box collider is only switched on here and stays enabled while
 * hidden.
 */
using UnityEngine;
using Spine.Unity;

public class TrapcannonminiMn1 : MonoBehaviour
{

    private void OnBecameInvisible()
    {
        gameObject.GetComponent<TrapCannonMini2>().enabled = false;
        gameObject.GetComponent<SkeletonAnimation>().enabled = false;
    }

    private void OnBecameVisible()
    {
        gameObject.GetComponent<TrapCannonMini2>().enabled = true;
        gameObject.GetComponent<SkeletonAnimation>().enabled = true;
        gameObject.GetComponent<BoxCollider2D>().enabled = true;
    }
}
