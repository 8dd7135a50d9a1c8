/*
 * An effect that plays its animation for a given time and then goes back to the pool: the stun
 * and frozen marks over a creep, shown as long as the creep is stopped.
 */
using System.Collections;
using Spine.Unity;
using UnityEngine;

public class AutoDespawnAfterFinishAnimation : MonoBehaviour
{
    public float delay;
    private const string animationName = "animation";

    public void PlayAnimation()
    {
        GetComponent<SkeletonAnimation>().state.SetAnimation(0, animationName, true);
        StopAllCoroutines();
        StartCoroutine(DelayDespawn());
    }

    private IEnumerator DelayDespawn()
    {
        yield return new WaitForSeconds(delay);
        SmartPool.Instance.Despawn(gameObject);
    }
}
