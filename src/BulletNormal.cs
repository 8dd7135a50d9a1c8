/*
 * Standard pooled bullet with the same hit handling as BossBullet: player hits deal Damage and
 * explode at the hero, tree or wall hits explode at the bullet, and other tags are ignored.
 */
using UnityEngine;

public class BulletNormal : Bullet
{
    public void OnTriggerEnter2D(Collider2D target)
    {
        if (target.gameObject.GetComponent<Collider2D>())
        {
            if (target.gameObject.tag == "Player")
            {
                ExcuteDamage(target);
            }
            if (target.tag == "Tree" || target.tag == "Wall")
            {
                SmartPool.Instance.Spawn(ExplosionEffect, this.transform.position, Quaternion.identity);
                SmartPool.Instance.Despawn(this.gameObject);
            }
        }
    }

    public override void ExcuteDamage(Collider2D target)
    {
        target.gameObject.GetComponent<HeroController>().OnHit(Damage, false);
        SmartPool.Instance.Despawn(this.gameObject);
        SmartPool.Instance.Spawn(ExplosionEffect, target.transform.position, Quaternion.identity);
        SmartPool.Instance.Despawn(this.gameObject);
    }

    public override void SetupBullet(float Damage, float TimeLive, float speed, bool through = false)
    {
        base.SetupBullet(Damage, TimeLive, speed, through);
        // Forces the collider into trigger mode so contacts reach OnTriggerEnter2D instead of
        // solid collision callbacks.
        this.gameObject.GetComponent<Collider2D>().isTrigger = true;
    }
}
