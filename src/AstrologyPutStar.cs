/*
 * Plays a Spine "on" animation when a Player-tagged collider enters. When that animation completes
 * it loops idle_on and marks itself active so later entries do nothing. It then either hides every
 * barrier for CampID or, when isLastCam is set, activates BossObject.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

public class AstrologyPutStar : MonoBehaviour
{
    public SkeletonAnimation animationSkeleton;
    public bool isActiveAstrology;
    public int CampID;
    public bool isLastCam;
    public GameObject BossObject;

    private const string on = "on";
    private const string off = "off";
    private const string idle_on = "idle_on";
    private const string idle_off = "idle_off";

    private List<BarrierAstrologyScript> listBarrier;
    // Use this for initialization
    void Start()
    {
        listBarrier = new List<BarrierAstrologyScript>();
        animationSkeleton.state.Complete += OnComplete;
    }

    void OnComplete(Spine.TrackEntry trackEntry)
    {
        // Only the "on" animation triggers anything; any other completion is ignored.
        switch (trackEntry.Animation.Name)
        {
            case on:
                animationSkeleton.state.SetAnimation(0, idle_on, true);
                if (!isLastCam)
                {
                    HideTheWall();
                }
                else
                {
                    BossObject.SetActive(true);
                }
                // Set only after "on" finishes, so entering again during playback restarts it.
                isActiveAstrology = true;
                break;
            default:
                break;
        }
    }

    void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "Player" && !isActiveAstrology)
        {
            animationSkeleton.state.SetAnimation(0, on, false);
        }
    }

    void HideTheWall()
    {
        // Fetched once on first use; an empty result makes the lookup repeat next time.
        if (listBarrier.Count == 0)
        {
            listBarrier = BarrierAstrologyScript.GetListBarrierByID(CampID);
        }

        foreach (var item in listBarrier)
        {
            item.OnHideWall();
        }
    }
}
