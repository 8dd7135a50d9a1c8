/*
 * Enables the Tree component only while this object's renderer is visible to some camera.
 */
using UnityEngine;
using Spine.Unity;

public class TreeMn : MonoBehaviour
{

    private void OnBecameInvisible()
    {
        gameObject.GetComponent<Tree>().enabled = false;
    }

    private void OnBecameVisible()
    {
        gameObject.GetComponent<Tree>().enabled = true;
    }
}
