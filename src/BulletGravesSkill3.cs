/*
 * Skill projectile with a Spine animation. OnEnable loops the start animation, Update keeps
 * pushing the body along transform.up, and touching an Enemy-tagged collider switches to the
 * one-shot "on" animation.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class BulletGravesSkill3 : MonoBehaviour
{
    protected Rigidbody2D _bulletrb;
    protected float _bulletspeed = 50f;
    public SkeletonAnimation skeletonAnimation;
    SkillModelData skill = new SkillModelData();
    private void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "Enemy")
        {
            Debug.Log("wtf");
            skeletonAnimation.AnimationState.SetAnimation(0, "skill3_on", false);
        }
    }
    public void Awake()
    {
        _bulletrb = GetComponent<Rigidbody2D>();
    }

    public void Update()
    {
        // Force is added every frame, so speed keeps building instead of being set once.
        _bulletrb.AddForce(transform.up * _bulletspeed *Time.deltaTime, ForceMode2D.Force);
    }

    private void OnEnable()
    {
        skeletonAnimation.AnimationState.SetAnimation(0, "skill3_start", true);
    }
    public void SetUpSkillData(SkillModelData skill)
    {
        this.skill = ToolsHelper.Clone(skill);
    }
}
