/*
 * Pauses the barrel while no camera renders it and resumes it on return, switching the Barrel
 * script, its Spine animation and its circle collider off and on together.
 */
using UnityEngine;

public class BarelMn : MonoBehaviour {

    private void OnBecameInvisible()
    {
        gameObject.GetComponent<Barrel>().enabled = false;
        gameObject.GetComponent<Spine.Unity.SkeletonAnimation>().enabled = false;
        gameObject.GetComponent<CircleCollider2D>().enabled = false;
    }

    private void OnBecameVisible()
    {
        gameObject.GetComponent<Barrel>().enabled = true;
        gameObject.GetComponent<Spine.Unity.SkeletonAnimation>().enabled = true;
        gameObject.GetComponent<CircleCollider2D>().enabled = true;
    }
}
