/*
 * A hero's arrow or bolt. It hurts the first enemy it touches (anything tagged "Enemy" that takes
 * damage: creeps, bosses, explosive trees), with a critical hit at the hero's crit rate when fired
 * with one, and is gone, unless it goes through everything. It also breaks the explosive crates
 * and barrels it touches, and a tree or a wall stops it.
 */
using UnityEngine;

public class NormalHeroBullet : Bullet
{
    private float critRate;
    private float critMultiplier;

    public override void SetupBullet(float Damage, float TimeLive, float speed, bool ThroughEverything = false)
    {
        critRate = 0;
        base.SetupBullet(Damage, TimeLive, speed, ThroughEverything);
    }

    /// <summary>critRate is a chance from 0 to 1; a critical hit deals Damage times critMultiplier.</summary>
    public void SetupBullet(float Damage, float TimeLive, float speed, float critRate, float critMultiplier)
    {
        base.SetupBullet(Damage, TimeLive, speed, false);
        this.critRate = critRate;
        this.critMultiplier = critMultiplier;
    }

    public void OnTriggerEnter2D(Collider2D target)
    {
        switch (target.tag)
        {
            case "Enemy":
                ExcuteDamage(target);
                break;
            case "Explosion":
                target.gameObject.GetComponent<TrapExplosion>().ExplosionAniamtion(EXPLOSION.Hurt);
                Despawn(transform.position);
                break;
            case "ObjBarrel":
                target.gameObject.GetComponent<Barrel>().ExplosionAniamtion(BARREL.Hurt);
                Despawn(transform.position);
                break;
            case "Tree":
            case "Wall":
                Despawn(transform.position);
                break;
        }
    }

    public override void ExcuteDamage(Collider2D target)
    {
        IDamage controller = target.gameObject.GetComponent<IDamage>();
        if (controller == null)
        {
            return;
        }
        if (Random.Range(0, 100) < critRate * 100)
        {
            controller.OnhitCrit(Damage * critMultiplier, true);
        }
        else
        {
            controller.Onhit(Damage, true);
        }
        if (!ThroughEverything)
        {
            Despawn(target.transform.position);
        }
    }
}
