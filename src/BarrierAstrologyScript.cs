/*
 * Raises and lowers barrier walls tied to a camp by CampID, playing Spine animations that settle
 * into looping idles. Every barrier registers itself in the static AllBarrier list, which
 * GetListBarrierByID searches. It also sorts by height and tags itself as a wall.
 */
using System.Collections.Generic;
using UnityEngine;

public class BarrierAstrologyScript : MonoBehaviour
{
	public Spine.Unity.SkeletonAnimation animationSkeleton;
	public int CampID;
	BoxCollider2D boxCollider;
    const string down = "down";
	const string up = "up";
	const string idle_close = "idle_close";
	const string idle_open = "idle_open";
	public static List<BarrierAstrologyScript> AllBarrier = new List<BarrierAstrologyScript>();
	void Awake()
	{
		// The static list outlives a scene, so it is emptied in Awake; barriers loaded together
		// run Awake before any Start adds them.
		if (AllBarrier.Count > 0)
		{
			AllBarrier.Clear();
		}
	}
	void Start()
	{
		boxCollider = GetComponent<BoxCollider2D>();
		AllBarrier.Add(this);
		animationSkeleton.state.Complete += Animation_state_Complete;
		var meshRenderer = animationSkeleton.gameObject.GetComponent<MeshRenderer>();
		meshRenderer.sortingLayerName = "Ground";
		// Lower walls draw in front: y = 2 gives order 99800, y = 3 gives 99700.
		meshRenderer.sortingOrder = (int)((1000 - gameObject.transform.position.y) * 100);
		gameObject.tag = "Wall";
	}

	/// <summary>
	/// When up finishes the wall loops idle_close, and when down finishes it loops idle_open; other
	/// animations are ignored.
	/// </summary>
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
		animationSkeleton.state.SetAnimation(0, up, false);
		animationSkeleton.gameObject.GetComponent<MeshRenderer>().sortingLayerName = "Default";
	}

	public void OnHideWall()
	{
		// The collider is turned off before the down animation, so the way opens at once.
		boxCollider.enabled = false;
		animationSkeleton.gameObject.GetComponent<MeshRenderer>().sortingLayerName = "Ground";
		animationSkeleton.state.SetAnimation(0, down, false);
    }

	/// <summary>
	/// Returns a new list each call, empty when no barrier has that CampID.
	/// </summary>
	public static List<BarrierAstrologyScript> GetListBarrierByID(int ID)
	{
		List<BarrierAstrologyScript> listBarrierAstrology = new List<BarrierAstrologyScript>();
		for (int i = 0; i < AllBarrier.Count; i++)
		{
			if (AllBarrier[i].CampID == ID)
			{
				listBarrierAstrology.Add(AllBarrier[i]);
			}
		}
		return listBarrierAstrology;
	}
}
