/*
 * Toggles this object's box collider and the MobileBridge on its parent with this object's
 * visibility. The object must have a parent carrying a MobileBridge, or both handlers throw.
 */
using UnityEngine;
using Spine.Unity;
public class TrapMoveMn : MonoBehaviour
{
    private void OnBecameInvisible()
    {
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        gameObject.transform.parent.gameObject.GetComponent<MobileBridge>().enabled = false;
    }

    private void OnBecameVisible()
    {
        gameObject.GetComponent<BoxCollider2D>().enabled = true;
        gameObject.transform.parent.gameObject.GetComponent<MobileBridge>().enabled = true;
    }

}
