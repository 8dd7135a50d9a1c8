/*
 * Animated level portals add themselves to a shared static list and move the hero to the port
 * whose Code equals their TargetCode. Entering an active portal plays the Spine "off" animation.
 * When that animation completes, the hero is moved, the arrival port is blocked until the player
 * leaves it, and this portal plays "on" and then loops "idle_on". Dungeon portals have no
 * animation and teleport the hero at once on contact, while victory portals start the victory
 * coroutine instead of teleporting. The static inDungeon flag records whether the hero is inside a
 * dungeon.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeleportScript : MonoBehaviour {
    public TELEPORT_TYPE type;
    public int Code;
    public int TargetCode;
    public bool CanUse = true;
    public bool Active;
    public bool PlayerInside;
    public static bool inDungeon = false;
    /// <summary>
    /// Shared by every port in the scene: non-dungeon ports clear it in Awake and all ports add
    /// themselves in Start, so for ports loaded together every clear runs before any add.
    /// </summary>
    public static List<TeleportScript> AllPort = new List<TeleportScript>();
    Spine.Unity.SkeletonAnimation skeletonAnimation;
    const string Animation_IdleOff = "idle_off";
    const string Animation_IdleOn = "idle_on";
    const string Animation_Off = "off";
    const string Animation_On = "on";
    #region UNITY_FUNCTION

    void Awake () {
        if (type != TELEPORT_TYPE.type_dungeon) {
            skeletonAnimation = GetComponent<Spine.Unity.SkeletonAnimation> ();
            if (AllPort.Count > 0) {
                AllPort.Clear ();
            }
        }
    }
    void Start () {
        gameObject.layer = LayerMask.NameToLayer ("Ground");
        if (skeletonAnimation != null) {
            MeshRenderer meshRender = skeletonAnimation.gameObject.GetComponent<MeshRenderer> ();
            meshRender.sortingLayerName = "GroundTop";
        }
        AllPort.Add (this);
        if (type != TELEPORT_TYPE.type_dungeon) {
            if (skeletonAnimation != null) {
                skeletonAnimation.AnimationState.Complete += OnAnimationComplete;
            }
            OnActiveTelePort (Active);
        }
        // Out ports only receive the hero, so their trigger collider is turned off and the player
        // can never set them off.
        if (type == TELEPORT_TYPE.type_out) {
            BoxCollider2D boxCollider = gameObject.GetComponent<BoxCollider2D>();
            if (boxCollider != null) {
                boxCollider.enabled = false;
            }
        }
    }

    
    #endregion UNITY_FUNCTION
    #region CUSTOM_FUNCTION
    /// <summary>
    /// Resets the skeleton to its setup pose and clears all tracks before starting the new
    /// animation on track 0, so nothing from the previous animation carries over. Without a
    /// skeleton, the call instead plays the teleport sound and moves the hero to each port whose
    /// Code equals TargetCode.
    /// </summary>
    void setAnimation (string name, bool loop) {
        if (skeletonAnimation != null) {
            skeletonAnimation.Skeleton.SetToSetupPose ();
            skeletonAnimation.AnimationState.ClearTracks ();
            skeletonAnimation.AnimationState.SetAnimation (0, name, loop);
        }
        else {
            foreach (TeleportScript port in AllPort) {
                if (port.Code == TargetCode) {
                    SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_Teleport"),1.0f);
                    GamePlayController.Instance.CurrentHero.OnTeleport (port);
                }
            }
        }
    }
    /// <summary>
    /// Runs each time a Spine animation on this port finishes a pass; the looping "on" ends after
    /// its first pass and is replaced by the looping "idle_on", which makes the port usable again.
    /// </summary>
    void OnAnimationComplete (Spine.TrackEntry trackEntry)
    {
        switch (trackEntry.Animation.Name) {
            case Animation_On:
                setAnimation (Animation_IdleOn, true);
                CanUse = true;
                break;
            case Animation_Off:
                if (type == TELEPORT_TYPE.type_victory) {
                    StartCoroutine (GamePlayController.Instance.OnVictory ());
                }
                else {
                    foreach (TeleportScript port in AllPort) {
                        if (type == TELEPORT_TYPE.type_dungeon) {
                            inDungeon = true;
                            GamePlayController.Instance.HideWeatherEffect();
                        }
                        if (type == TELEPORT_TYPE.type_out) {
                            inDungeon = false;
                        }
                        // The hero is moved only if still inside when the animation ends; clearing
                        // the arrival port's CanUse keeps the landing from starting a teleport
                        // back until the player leaves that port.
                        if (port.Code == TargetCode && PlayerInside) {
                            GamePlayController.Instance.CurrentHero.OnTeleport (port);
                            port.CanUse = false;
                        }
                    }
                    // Plays "on" again so this portal reopens after sending the hero.
                    OnActiveTelePort (true);
                }
                break;
        }
    }
    public void OnActiveTelePort (bool Active) {
        this.Active = Active;
        if (skeletonAnimation != null) {
            if (Active) {
                setAnimation (Animation_On, true);
                GamePlayController.Instance.ShowEffectWrapOn (gameObject.transform.position, Quaternion.identity);
            }
            else {
                setAnimation (Animation_IdleOff, true); 
            }
        }
    }
    public void RemoveAllPort()
    {
        AllPort.Clear();
    }
    /// <summary>
    /// Returns the first registered port with the given Code, or null when none matches.
    /// </summary>
    public static TeleportScript GetPortByID(int ID) {
        foreach (TeleportScript port in AllPort) {
            if (port.Code == ID) {
                return port;
            }
        }
        return null;
    }
    void OnTriggerEnter2D (Collider2D target) {
        if (type != TELEPORT_TYPE.type_dungeon) {
            // Both Active and CanUse must be true; CanUse stays false from the hero's arrival
            // until OnTriggerExit2D.
            if (target.tag == "Player" && Active == true && type != TELEPORT_TYPE.type_out && CanUse == true) {
                setAnimation (Animation_Off, false);
                PlayerInside = true;
            }
        }
        else {
            Debug.Log(target.gameObject.name);
            inDungeon = true;
            GamePlayController.Instance.HideWeatherEffect();
            foreach (TeleportScript port in AllPort) {
                if (port.Code == TargetCode) {
                    CanUse = false;
                    GamePlayController.Instance.CurrentHero.OnTeleport (port);
                    Debug.Log("GamePlayController" + target.gameObject.name);
                }
            }
        }
    }
    void OnTriggerExit2D (Collider2D target) {
        if (target.tag == "Player") {
            CanUse = true;
            PlayerInside = false;
        }
    }
    public static void SetActivePortVictory()
    {
        foreach (TeleportScript port in AllPort) {
            if (port.type == TELEPORT_TYPE.type_victory) {
                port.OnActiveTelePort(true);
            }
        }
    }
    #endregion CUSTOM_FUNCTION
}
