using DG.Tweening;
using UnityEngine;

public class BulletAsheSkill3 : Bullet
{
    SkillModelData sp = new SkillModelData();


    public override void ExcuteDamage(Collider2D target)
    {

        Collider2D[] targets = Physics2D.OverlapCircleAll(transform.position, sp.Range, 1 << LayerMask.NameToLayer("Enemy"));
        if(targets.Length > 0)
        {
            foreach (Collider2D item in targets)
            {
                IDamage target2 = item.GetComponent<IDamage>();
                if (target2 != null && target2.Onhit(sp.Damage * GamePlayController.Instance.CurrentHero.GetDame(), true)) 
                {
                    target2.OnStuned(sp.Duration);
                }
            }
        }
        IDamage target3 = target.gameObject.GetComponent<IDamage>();
        if (target3 != null)
        {
            target3.Onhit(sp.Damage, true);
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

    public void SetUpSkillData(SkillModelData sp)
    {
        this.sp = ToolsHelper.Clone(sp);
        _bulletspeed = sp.BulletSpeed;
        TimeLive = 5;
        _bulletrb.AddForce(transform.up * _bulletspeed, ForceMode2D.Force);
        StartCoroutine(DelayDestroy());
    }
}
