/*
 * Plays the Spine chest-opening animation and then hands the dropped items to the reward panel.
 * SetUpData shows the object, picks the skin from the chest type, adds the event and completion
 * handlers and starts the non-looping "open" animation. Named animation events spawn or show the
 * three effects. When "open" completes, the back lock is released and PanelReward opens with the
 * stored list. OnDisable removes both handlers, and SetUpData adds them again on each call.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;
using DG.Tweening;

public class OpenChestAnimation : MonoBehaviour
{
    public SkeletonGraphic skeletonAnimation;
    public GameObject Effect1;
    public GameObject Effect2;
    public GameObject Effect3;
    /// <summary>
    /// Track index for the next SetAnimation call. It grows by one per SetUpData and is never
    /// reset.
    /// </summary>
    int track;
    List<ItemIngame> listItem = new List<ItemIngame>();

    void Start()
    {
    }

    private void OnDisable()
    {
        skeletonAnimation.AnimationState.Event -= AnimationEvent;
        skeletonAnimation.AnimationState.Complete -= OnAnimationComplete;
        Effect3.SetActive(false);
    }
    public void SetUpData(int type, List<ItemIngame> listItem)
    {
        // Blocks the main menu back action until the "open" animation completes.
        UIMainMenu.Instance.SuspendBack = true;
        Debug.Log("OnAnimationComplete   " + type);
        gameObject.SetActive(true);
        this.listItem.Clear();
        // The field keeps the caller's list, and PanelReward receives it when "open" completes.
        this.listItem = listItem;
        skeletonAnimation.Skeleton.SetSkin(type.ToString());

        skeletonAnimation.AnimationState.Event += AnimationEvent;

        skeletonAnimation.AnimationState.Complete += OnAnimationComplete;

        // Resetting the pose and clearing tracks first makes the chest start from its setup pose
        // rather than from where the last animation ended.
        skeletonAnimation.Skeleton.SetToSetupPose();
        skeletonAnimation.AnimationState.ClearTracks();
        skeletonAnimation.AnimationState.SetAnimation(track, "open", false);
        track++;
    }
    private void OnAnimationComplete(TrackEntry trackEntry)
    {
        switch (trackEntry.animation.name)
        {
            case "open":
                UIMainMenu.Instance.SuspendBack = false;
                UIMainMenu.Instance.PanelReward.gameObject.SetActive(true);
                UIMainMenu.Instance.PanelReward.InitItem(listItem);
                UIMainMenu.Instance.UIInventory.ResetDetailItem();
                break;
            default:
                break;
        }
    }

    public void OnHide()
    {
        Effect3.SetActive(false);
        gameObject.SetActive(false);
    }

    void AnimationEvent(TrackEntry trackEntry, Spine.Event e)
    {
        Debug.Log(e.Data.Name);
        switch (e.Data.Name)
        {
            case "e1":
                // The e1 effect comes from the pool and is parented at the chest centre. It is not
                // despawned here.
                GameObject firstEffect = SmartPool.Instance.Spawn(Effect1, Vector3.zero, Quaternion.identity);
                firstEffect.transform.SetParent(gameObject.transform);
                firstEffect.transform.localPosition = Vector3.zero;
                break;
            case "e2":
                var secondEffect = SmartPool.Instance.Spawn(Effect2, Vector3.zero, Quaternion.identity);
                secondEffect.transform.SetParent(gameObject.transform);
                secondEffect.transform.localPosition = Vector3.zero;
                // The e2 effect goes back to the pool 0.7 seconds after it spawns.
                DOVirtual.DelayedCall(0.7f, () =>
                {
                    SmartPool.Instance.Despawn(secondEffect);
                });
                break;
            case "e3":
                // Effect3 is a scene object, not pooled. OnHide and OnDisable hide it again.
                Effect3.SetActive(true);
                break;
            default:
                break;
        }
    }
}
