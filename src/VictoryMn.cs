/*
 * Enables the victory gate's behaviour, Spine animation and circle collider while its renderer is
 * seen by a camera, and disables all three when it leaves every camera's view.
 */
using UnityEngine;
using Spine.Unity;

public class VictoryMn : MonoBehaviour
{

    private void OnBecameInvisible()
    {
        gameObject.GetComponent<Victorygate>().enabled = false;
        gameObject.GetComponent<SkeletonAnimation>().enabled = false;
        gameObject.GetComponent<CircleCollider2D>().enabled = false;
    }

    private void OnBecameVisible()
    {
        gameObject.GetComponent<Victorygate>().enabled = true;
        gameObject.GetComponent<SkeletonAnimation>().enabled = true;
        gameObject.GetComponent<CircleCollider2D>().enabled = true;
    }
}
