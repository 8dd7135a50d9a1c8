/*
 * Makes a bridge give way about one second after the player first stands on it. The first
 * OnTriggerStay2D records the bridge id on GamePlayController and starts SetAnimBreak, which turns
 * off the box collider and plays the break animation; AnimationComplete then deactivates the
 * object. OnEnable restores the collider, the flag and the idle loop, so a re-enabled bridge can
 * break again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
public class BridgeCollapsed : MonoBehaviour
{

    public int BridgeId;
    private SkeletonAnimation bridge;
    private bool animBreak;
    private bool breaking;
    private const string breakAnim = "break";
    private const string idle = "idle";

    private void Start()
    {
        bridge = gameObject.GetComponent<SkeletonAnimation>();
        // Complete fires for every finished animation, including each idle loop, so
        // AnimationComplete acts only once animBreak is set.
        bridge.state.Complete += AnimationComplete;
        bridge.state.SetAnimation(0, idle, true);

    }
    private void OnEnable()
    {
        breaking = false;
        gameObject.GetComponent<BoxCollider2D>().enabled = true;
        // On first activation OnEnable runs before Start, so the cached bridge field is not yet
        // set and the component is fetched directly.
        gameObject.GetComponent<SkeletonAnimation>().state.SetAnimation(0, idle, true);
    }

    private void AnimationComplete(Spine.TrackEntry trackEntry)
    {
        if (animBreak)
        {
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
            if (!breaking)
            {
                breaking = true;
                StartCoroutine(SetAnimBreak());
            }
        }
    }

    private void OnTriggerExit2D(Collider2D target)
    {
        if (target.tag == "Player")
        {
            target.gameObject.GetComponent<CircleCollider2D>().isTrigger = false;
        }
    }

    IEnumerator SetAnimBreak()
    {
        yield return new WaitForSeconds(1f);
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        // In the switchHero state the collider still goes off but no break plays and breaking
        // stays true, so the bridge will not break again until it is re-enabled.
        if (GamePlayController.Instance.gameState != GAME_STATE.switchHero)
        {
            animBreak = true;
            bridge.state.SetAnimation(0, breakAnim, false);
        }
    }
}
