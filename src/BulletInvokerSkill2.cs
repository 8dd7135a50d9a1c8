/*
 * Invoker's second skill: one of the bolts it fires all around. It flies at the skill's bullet
 * speed and hurts the first enemy it touches with the skill's damage times the hero's damage.
 */
using UnityEngine;

public class BulletInvokerSkill2 : Bullet
{
    public void SetUpSkillData(SkillModelData skill)
    {
        SetupBullet(skill.Damage * GamePlayController.Instance.CurrentHero.GetDame(), 5, skill.BulletSpeed, false);
    }

    public void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "Enemy" && target.gameObject.GetComponent<IDamage>() != null)
        {
            target.gameObject.GetComponent<IDamage>().Onhit(Damage, true);
            Despawn(target.transform.position);
        }
        else if (target.tag == "Tree" || target.tag == "Wall")
        {
            Despawn(transform.position);
        }
    }
}
