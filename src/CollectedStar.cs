/*
 * Plays a two-step Spine UI animation each time the object is enabled: "collect_pre" runs once,
 * and when it completes, the listener registered in Start switches track 0 to "collect_on", also
 * played once.
 */
using UnityEngine;
using Spine.Unity;

public class CollectedStar : MonoBehaviour {

    public SkeletonGraphic sg;

    // Use this for initialization
    void Start () {
        sg = GetComponent<SkeletonGraphic>();
        sg.AnimationState.Complete += Oncomplete;
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        sg.AnimationState.SetAnimation(0, "collect_pre",false);
    }

    void Oncomplete(Spine.TrackEntry trackEntry)
    {
        switch (trackEntry.animation.Name)
        {
            case "collect_pre":
                sg.AnimationState.SetAnimation(0, "collect_on", false);
                break;
            default:
                break;
        }
    }
}
