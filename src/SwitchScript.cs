/*
 * A map switch that the hero can activate while standing in its trigger: entering registers it as
 * the hero's active item and shows the action prompt, and activating it plays the "on" animation
 * and opens every teleport whose Code matches TargetGateCode. All switches are kept in a shared
 * static list.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class SwitchScript : MonoBehaviour, IActiveable
{
    public static List<SwitchScript> AllSwitch = new List<SwitchScript>();
    public int TargetGateCode;

    private SkeletonAnimation skeletonAnimation;

    const string Animation_Off = "off";
    const string Animation_On = "on";

    public bool isActive;

    void Awake()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        // All Awake calls for a scene run before any Start, so clearing here and adding in Start
        // leaves only this scene's switches.
        if (AllSwitch.Count > 0) AllSwitch.Clear();
    }
    
    void Start()
    {
        isActive = false;
        SwitchScript.AllSwitch.Add(this);
        OnDeactive();
    }

    void setAnimation(string name, bool loop)
    {
        skeletonAnimation.Skeleton.SetToSetupPose();
        skeletonAnimation.AnimationState.ClearTracks();
        skeletonAnimation.AnimationState.SetAnimation(0, name, loop);
    }

    public void OnActiveSwitch(bool Active)
    {
        // Once a switch is on, further calls are ignored; false only plays the off animation.
        if (isActive == false)
        {
            if (Active)
            {
                isActive = true;

                setAnimation(Animation_On, false);
                foreach(TeleportScript ts in TeleportScript.AllPort)
                {
                    if(ts.Code == TargetGateCode)
                    {
                        ts.OnActiveTelePort(true);
                    }
                }
 
				GamePlayController.Instance.HideEffectActionObject(); 
                return;
            }
            setAnimation(Animation_Off, false);
            return;
        }
    }

    private void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "Player")
        {
            GamePlayController.Instance.CurrentHero.ActiveSwitchCode = TargetGateCode;
		GamePlayController.Instance.CurrentHero.activeItem = this;  
			// The action prompt is shown only for a switch that is still off.
			if (!isActive) 
			{
				GamePlayController.Instance.ShowEffectActionObject ();
			}
        }
    }

    private void OnTriggerExit2D(Collider2D target)
    {
        if (target.tag == "Player")
        {
            GamePlayController.Instance.CurrentHero.ActiveSwitchCode = 0;
		GamePlayController.Instance.CurrentHero.activeItem = null; 
			GamePlayController.Instance.HideEffectActionObject ();
        }
    }

	/// <summary>
	/// Unlike OnActiveSwitch, this turns the switch on even when it is already active.
	/// </summary>
	public void OnActive() 
	{
		isActive = true;

		setAnimation(Animation_On, false);
		foreach(TeleportScript ts in TeleportScript.AllPort)
		{
			if(ts.Code == TargetGateCode)
			{
				ts.OnActiveTelePort(true);
			}
		}
		GamePlayController.Instance.HideEffectActionObject (); 
	}
	public void OnDeactive()
	{
		setAnimation(Animation_Off, false);
	}
}
