/*
 * A wall of a camp (enemy or boss camp with the same CampID). It stands open until the camp
 * starts (OnShowWall: it rises and blocks the way) and falls again when the camp is cleared or
 * its boss dies (OnHideWall). Its Spine animation is on the child that WallMn switches off out of
 * sight.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class BarrierScript : MonoBehaviour
{
    public int CampID;
    SkeletonAnimation animationSkeleton;
    BoxCollider2D boxCollider;
    const string down = "down";
    const string up = "up";
    const string idle_close = "idle_close";
    const string idle_open = "idle_open";
    private static List<BarrierScript> AllBarrier = new List<BarrierScript>();

    void Awake()
    {
        boxCollider = GetComponent<BoxCollider2D>();
        animationSkeleton = GetComponentInChildren<SkeletonAnimation>();
        AllBarrier.Add(this);
        gameObject.tag = "Wall";
        boxCollider.enabled = false;
        animationSkeleton.state.Complete += Animation_state_Complete;
        animationSkeleton.state.SetAnimation(0, idle_open, true);
    }

    void OnDestroy()
    {
        AllBarrier.Remove(this);
    }

    void Animation_state_Complete(Spine.TrackEntry trackEntry)
    {
        switch (trackEntry.animation.Name)
        {
            case up: animationSkeleton.state.SetAnimation(0, idle_close, true); break;
            case down: animationSkeleton.state.SetAnimation(0, idle_open, true); break;
        }
    }

    public void OnShowWall()
    {
        boxCollider.enabled = true;
        animationSkeleton.state.SetAnimation(0, up, false);
    }

    public void OnHideWall()
    {
        boxCollider.enabled = false;
        animationSkeleton.state.SetAnimation(0, down, false);
    }

    public static List<BarrierScript> GetListBarrierByID(int ID)
    {
        List<BarrierScript> listBarrier = new List<BarrierScript>();
        foreach (BarrierScript barrier in AllBarrier)
        {
            if (barrier.CampID == ID)
            {
                listBarrier.Add(barrier);
            }
        }
        return listBarrier;
    }
}
