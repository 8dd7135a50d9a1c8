/*
 * Freezing projectile that SetUpSkillData launches with a five-second lifetime. On touching an
 * Enemy-tagged collider it deals unscaled skill.Damage and may freeze an EnemyController for
 * skill.Duration, then spawns the explosion and returns to the pool.
 */
using DG.Tweening;
using UnityEngine;

public class BulletAsheSkill8 : Bullet
{
    SkillModelData skill = new SkillModelData();


    /// <summary>
    /// Start runs only once per instance, so this child offset is set on first activation and not
    /// on each pool reuse.
    /// </summary>
    private void Start()
    {
        gameObject.transform.GetChild(0).localPosition = Vector3.zero;
    }
    public override void OnEnable()
    {
        if (trailRenderer != null)
        {
            trailRenderer.time = trailTime;
        }
        if (particleSystem.Length > 0)
        {
            foreach (ParticleSystem item in particleSystem)
            {
                item.Clear(true);
            }
        }
    }
    public override void ExcuteDamage(Collider2D target)
    {

        EnemyController controller = target.GetComponent<EnemyController>();
        if (controller != null)
        {
            // The freeze roll happens only when Onhit returns true. Random.Range(0, 100) yields 0
            // to 99, so rand < 40 gives mini bosses a 40% chance and rand < 80 gives other enemies
            // an 80% chance.
            if (controller.Onhit(skill.Damage, true))
            {
                int rand = UnityEngine.Random.Range(0, 100);
                if (controller.isMiniBoss)
                {
                    if (rand < 40)
                        controller.OnFrozened(skill.Duration);
                }
                else
                {
                    if (rand < 80)
                        controller.OnFrozened(skill.Duration);
                }
            }
        }
        else
        {
            // Targets without an EnemyController that implement IDamage take damage but are never
            // frozen.
            IDamage boss = target.gameObject.GetComponent<IDamage>();
            if (boss != null)
            {
                boss.Onhit(skill.Damage, true);
            }
        }
        SmartPool.Instance.Spawn(ExplosionEffect, target.gameObject.transform.position, Quaternion.identity);
        SmartPool.Instance.Despawn(gameObject);
        TrailRenderer trailRenderer = gameObject.GetComponentInChildren<TrailRenderer>();
        if (trailRenderer != null)
        {
            trailRenderer.Clear();
        }
    }
    public void OnTriggerEnter2D(Collider2D target)
    {
        if (target.gameObject.GetComponent<Collider2D>())
        {
            if (target.gameObject.tag == "Enemy")
            {
                ExcuteDamage(target);
            }
        }
    }

    public void SetUpSkillData(SkillModelData skill)
    {
        this.skill = ToolsHelper.Clone(skill);
        _bulletspeed = skill.BulletSpeed;
        TimeLive = 5;
        _bulletrb.AddForce(transform.up * _bulletspeed, ForceMode2D.Force);
        StartCoroutine(DelayDestroy());
    }
}
