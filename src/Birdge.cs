/*
 * Lets the player ride this object. While the player overlaps its trigger near enough to its
 * centre, the player becomes a child of this transform and so moves with it, and the player's
 * circle collider is switched to a trigger. Leaving the trigger detaches the player and makes the
 * collider solid again.
 */
using UnityEngine;
using Spine.Unity;

public class Birdge : MonoBehaviour
{

    private float sizeBox;
    public bool NotMobile;

    private void Start()
    {
        // The centre-distance limits below are based on this width. Without a box collider, a
        // fixed width of 0.7 is used.
        if (GetComponent<BoxCollider2D>() != null)
        {
            sizeBox = gameObject.GetComponent<BoxCollider2D>().size.x;
        }
        else
        {
            sizeBox = 0.7f;
        }
    }
    private void OnTriggerEnter2D(Collider2D target)
    {
        if (target.gameObject.tag == "Player")
        {
            target.gameObject.GetComponent<CircleCollider2D>().isTrigger = true;
            float distance = Vector3.Distance(target.gameObject.transform.position, transform.position);
            // On entry the player must be within half the width, for example 0.35 for the 0.7
            // default, while OnTriggerStay2D accepts up to the full width.
            if (sizeBox / 2 > distance)
            {
                target.transform.parent = gameObject.transform;
            }
        }
    }


    private void OnTriggerStay2D(Collider2D target)
    {
        if (target.gameObject.tag == "Player")
        {
            target.gameObject.GetComponent<CircleCollider2D>().isTrigger = true;
            float distance = Vector3.Distance(target.gameObject.transform.position, transform.position);
            if (sizeBox > distance)
            {
                target.transform.parent = gameObject.transform;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D target)
    {
        if (target.tag == "Player")
        {
            target.gameObject.transform.parent = null;
            target.gameObject.GetComponent<CircleCollider2D>().isTrigger = false;
        }
    }
}
