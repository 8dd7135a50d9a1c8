/*
 * Area-stun projectile that SetUpSkillData launches with a five-second lifetime. Each touch on an
 * Enemy-tagged collider damages every Enemy-layer collider within skill.Range and stuns those
 * whose Onhit returns true. The bullet is not removed on a hit.
 */
using DG.Tweening;
using UnityEngine;

public class BulletAsheSkill3 : Bullet
{
    SkillModelData skill = new SkillModelData();


    public override void ExcuteDamage(Collider2D target)
    {

        // Circle damage is skill.Damage multiplied by the current hero's GetDame value.
        Collider2D[] targets = Physics2D.OverlapCircleAll(transform.position, skill.Range, 1 << LayerMask.NameToLayer("Enemy"));
        if(targets.Length > 0)
        {
            foreach (Collider2D item in targets)
            {
                IDamage enemy = item.GetComponent<IDamage>();
                if (enemy != null && enemy.Onhit(skill.Damage * GamePlayController.Instance.CurrentHero.GetDame(), true)) 
                {
                    enemy.OnStuned(skill.Duration);
                }
            }
        }
        // The touched collider then takes a further, unscaled skill.Damage hit, so if the overlap
        // also found it, it is hit twice.
        IDamage hitTarget = target.gameObject.GetComponent<IDamage>();
        if (hitTarget != null)
        {
            hitTarget.Onhit(skill.Damage, true);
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
