using UnityEngine;
using Spine.Unity;
public class TrapPikeMn : MonoBehaviour
{
    private void OnBecameInvisible()
    {
        gameObject.GetComponent<TrapSpike>().enabled = false;
        gameObject.GetComponent<SkeletonAnimation>().enabled = false;
        gameObject.GetComponent<BoxCollider2D>().enabled = false;

        Transform[] child = GetComponentsInChildren<Transform>();
        foreach (Transform c in child)
        {
            c.gameObject.GetComponent<TrapSpike>().enabled = false;
            c.gameObject.GetComponent<SkeletonAnimation>().enabled = false;
            c.gameObject.GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    private void OnBecameVisible()
    {
        gameObject.GetComponent<TrapSpike>().enabled = true;
        gameObject.GetComponent<SkeletonAnimation>().enabled = true;
        gameObject.GetComponent<BoxCollider2D>().enabled = true;

        Transform[] child = GetComponentsInChildren<Transform>();
        foreach (Transform c in child)
        {
            c.gameObject.GetComponent<TrapSpike>().enabled = true;
            c.gameObject.GetComponent<SkeletonAnimation>().enabled = true;
            c.gameObject.GetComponent<BoxCollider2D>().enabled = true;
        }
    }

}
