/*
 * One bridge in a group whose collapses are driven by ParentBridgeRandomCollapsed. SetAnim plays
 * the one-shot break animation; when it completes, the bridge asks the parent to schedule the next
 * collapse and then deactivates itself.
 */
using UnityEngine;
using Spine.Unity;
public class BridgeRandomCollapsed : MonoBehaviour
{

    public int BridgeId;
    private SkeletonAnimation bridge;
    private bool animBreak;
    private const string breakAnim = "break";
    private const string idle = "idle";

    private void Start()
    {
        bridge = gameObject.GetComponent<SkeletonAnimation>();
        bridge.state.Complete += AnimationComplete;
        bridge.state.SetAnimation(0, idle, true);

    }

    private void AnimationComplete(Spine.TrackEntry trackEntry)
    {
        if (animBreak)
        {
            // The parent waits a second before listing its active children, so this bridge,
            // deactivated on the next line, is no longer among them.
            ParentBridgeRandomCollapsed.Instance.RefreshList();
            gameObject.SetActive(false);

            animBreak = false;
        }
    }
    private void OnTriggerStay2D(Collider2D target)
    {
        if (target.tag == "Player")
        {
            if (BridgeId != GamePlayController.Instance.currentBridgeCollapsedID)
            {
                GamePlayController.Instance.currentBridgeCollapsedID = BridgeId;
            }
            target.gameObject.GetComponent<CircleCollider2D>().isTrigger = true;
            // Puts this bridge first among its siblings. Under ParentBridgeRandomCollapsed, whose
            // random pick starts at list index 1, this keeps the bridge under the player from
            // being picked while other bridges remain.
            transform.SetSiblingIndex(0);
        }
    }
    private void OnTriggerExit2D(Collider2D target)
    {
        if (target.tag == "Player")
        {
            target.gameObject.GetComponent<CircleCollider2D>().isTrigger = false;
        }
    }
    public void SetAnim()
    {
        animBreak = true;
        bridge.state.SetAnimation(0, breakAnim, false);
    }
}
