/*
 * Turns off the parent's BarrierScript and this object's Spine animation when this object leaves
 * every camera's view, and turns both back on when it is seen. A parent with a BarrierScript is
 * required.
 */
using UnityEngine;
using Spine.Unity;
using System;
using Random = UnityEngine.Random;

public class WallMn : MonoBehaviour
{
    private void OnBecameInvisible()
    {
        gameObject.transform.parent.GetComponent<BarrierScript>().enabled = false;
        gameObject.GetComponent<SkeletonAnimation>().enabled = false;
    }

    private void OnBecameVisible()
    {
        gameObject.transform.parent.GetComponent<BarrierScript>().enabled = true;
        gameObject.GetComponent<SkeletonAnimation>().enabled = true;
    }
}
