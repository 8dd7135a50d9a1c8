/*
 * One-shot arrival effect: plays the "income" animation once on track 0 and destroys its object
 * when any animation on it completes.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class IncomeEffect : MonoBehaviour
{
    SkeletonAnimation skeletonAnimation;
    private void Start()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        skeletonAnimation.state.SetAnimation(0, "income", false);
        skeletonAnimation.state.Complete += EffectComplete;
    }
    private void EffectComplete(Spine.TrackEntry trackEntry)
    {
        Destroy(gameObject);
    }
    private void Update()
    {
    }
}
