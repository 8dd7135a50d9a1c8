/*
 * Invoker's first skill: a blast where it lands (the aimed point or the nearest enemy). Every
 * enemy within the skill's range takes the skill's damage times the hero's damage; the effect goes
 * back to the pool after the skill's duration.
 */
using System.Collections;
using UnityEngine;

public class BulletInvokerSkill1 : MonoBehaviour
{
    private SkillModelData skill = new SkillModelData();

    public void SetUpSkillData(SkillModelData skill)
    {
        this.skill = ToolsHelper.Clone(skill);
        Collider2D[] targets = Physics2D.OverlapCircleAll(transform.position, this.skill.Range, 1 << LayerMask.NameToLayer("Enemy"));
        foreach (Collider2D item in targets)
        {
            IDamage target = item.GetComponent<IDamage>();
            if (target != null)
            {
                target.Onhit(this.skill.Damage * GamePlayController.Instance.CurrentHero.GetDame(), true);
            }
        }
        StartCoroutine(DelayDestroy());
    }

    private IEnumerator DelayDestroy()
    {
        yield return new WaitForSeconds(skill.Duration);
        SmartPool.Instance.Despawn(gameObject);
    }
}
