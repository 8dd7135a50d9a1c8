/*
 * Plays a one-shot directional attack on a Spine skeleton when SetAnimation is called, then
 * settles into the matching idle pose. SetAnimation shows the child objects and starts the attack
 * chosen by TrapBowState. When an animation whose name contains "_atk" finishes, the children are
 * hidden 0.2 seconds later and the idle for the same direction is set. Start must run before
 * SetAnimation, because it fetches the skeleton and subscribes to completion.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using System;
using UnityEngine;

public class TrapBow : MonoBehaviour {

    public TRAPBOW TrapBowState;
    private SkeletonAnimation trapbowAnim;
    private const string topAtk = "top_atk";
    private const string leftAtk = "left_atk";
    private const string botatk = "bot_atk";
    private const string rightAtk = "right_atk";
    private const string topIdle = "top_idle";
    private const string leftIldle = "left_idle";
    private const string botIdle = "bot_idle";
    private const string rightIdle = "right_idle";

	void Start () {
        trapbowAnim = gameObject.GetComponent<SkeletonAnimation>();
        trapbowAnim.state.Complete += AnimationComplete;
    }

    void AnimationComplete(TrackEntry trackEntry)
    {
        // Idle animations also raise Complete; this name filter keeps them from hiding the
        // children again or re-setting the idle.
        if(trackEntry.animation.name.Contains("_atk")){
            // The trailing false is DOTween's ignoreTimeScale flag, so the delay follows scaled
            // time.
            DOVirtual.DelayedCall(0.2f, delegate
            {
                foreach (Transform item in transform)
                {
                    item.gameObject.SetActive(false);
                }
            }, false);
            switch (TrapBowState)
            {
                case TRAPBOW.TopAtk:
                    trapbowAnim.state.SetAnimation(0, topIdle, false);
                    break;
                case TRAPBOW.LeftAtk:
                    trapbowAnim.state.SetAnimation(0, leftIldle, false);
                    break;
                case TRAPBOW.BotAtk:
                    trapbowAnim.state.SetAnimation(0, botIdle, false);
                    break;
                case TRAPBOW.RightAtk:
                    trapbowAnim.state.SetAnimation(0, rightIdle, false);
                    break;
                default:
                    break;
            }
        }
    }

    public void SetAnimation()
    {
        // Children are shown before the attack starts; AnimationComplete hides them again.
        foreach (Transform item in transform)
        {
            item.gameObject.SetActive(true);
        }
        // A TrapBowState outside the four attack values leaves the skeleton untouched.
        switch (TrapBowState)
        {
            case TRAPBOW.TopAtk:
                 trapbowAnim.state.SetAnimation(0, topAtk, false);
                break;
            case TRAPBOW.LeftAtk:
                trapbowAnim.state.SetAnimation(0, leftAtk, false);
                break;
            case TRAPBOW.BotAtk:
                    trapbowAnim.state.SetAnimation(0, botatk, false);
                break;
            case TRAPBOW.RightAtk:
                trapbowAnim.state.SetAnimation(0, rightAtk, false);
                break;
            default:
                break;
        }
    }
	
	
}
