/*
 * Switches the gas trap's behaviour and circle collider off while its renderer is out of every
 * camera's view and back on when it is seen; no animation is toggled.
 */
using UnityEngine;
using Spine.Unity;
public class TrapGasMn : MonoBehaviour
{
    private void OnBecameInvisible()
    {
        gameObject.GetComponent<TrapGas>().enabled = false;
        gameObject.GetComponent<CircleCollider2D>().enabled = false;
    }

    private void OnBecameVisible()
    {
        gameObject.GetComponent<TrapGas>().enabled = true;
        gameObject.GetComponent<CircleCollider2D>().enabled = true;
    }
}
