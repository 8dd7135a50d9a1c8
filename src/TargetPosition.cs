/*
 * Marker that guides the player. After a short delay, in a nonzero tutorial chapter on map 0, it
 * activates its enemy camp's collider and hides itself; otherwise it starts its arrow animations
 * one after another. When an object tagged Player enters, it hides itself and, depending on
 * TargetPositionType, either shows the camp's wall or shows the dash button with a hand hint.
 */
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;

public enum TargetPositionType
{
    ActiveBtnSkill,
    ActiveDash,
}

public class TargetPosition : MonoBehaviour
{
    public SkeletonAnimation[] arrowAnimation;
    public TargetPositionType TargetPositionType;
    public int ActiveEnamyCampID;
    public int TargetPositionID;
    private void Awake()
    {

    }
    // Use this for initialization
    private IEnumerator Start()
    {
        // Deactivating the object stops this coroutine, and Start does not run again when the
        // object is reactivated, so an ActiveDash marker never reaches the arrow loop.
        if (this.TargetPositionType == global::TargetPositionType.ActiveDash) gameObject.SetActive(false);
        // Waits 0.02 s before reading the tutorial chapter and the selected map.
        yield return new WaitForSeconds(0.02f);
        if (DataManager.Instance.TutorialChap != 0 && GameManager.Instance.CurrentSelectedMap == 0)
        {
            EnemyCamp.GetEnemyCampByID(ActiveEnamyCampID).ActiveBoxCollider();
            ActiveItself(false);
            yield break;
        }
        // Arrow i starts at about i × 0.333 s, because the wait comes after each arrow starts:
        // three arrows start at 0, 0.333 and 0.666 s.
        for (int i = 0; i < arrowAnimation.Length; i++)
        {
            arrowAnimation[i].AnimationState.SetAnimation(0, "animation", true);
            yield return new WaitForSeconds(0.333f);
        }
    }

    private void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "Player")
        {
            // The marker hides itself before acting, so this trigger takes effect once per
            // activation.
            gameObject.SetActive(false);
            switch (TargetPositionType)
            {
                case global::TargetPositionType.ActiveBtnSkill:
                    EnemyCamp.GetEnemyCampByID(ActiveEnamyCampID).ShowTheWall();
                    break;
                case global::TargetPositionType.ActiveDash:
                    UIGamePlayController.Instance.ShowBtnDash();
                    UIGamePlayController.Instance.ShowHandOnBtnDash();
                    break;
                default:
                    break;
            }

        }
    }
    public void ActiveItself(bool active)
    {
        gameObject.SetActive(active);
    }
}
