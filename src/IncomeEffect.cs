using UnityEngine;
using Spine;
using Spine.Unity;

public class IncomeEffect : MonoBehaviour
{
    SkeletonAnimation icomeeffect;
    private void Start()
    {
        icomeeffect = GetComponent<SkeletonAnimation>();
        icomeeffect.state.SetAnimation(0, "income", false);
        icomeeffect.state.Complete += EffectComplete;
    }
    private void EffectComplete(Spine.TrackEntry trackEntry)
    {
        Destroy(gameObject);
    }
    private void Update()
    {
    }
}
