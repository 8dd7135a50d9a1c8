/*
 * Enemy bomb bullet. It explodes on touching the player, a Tree or a Wall, or when TimeLive runs
 * out, damaging and knocking back every HeroController within one unit on the Player layer. A
 * BlockBullet collider reverses its direction once instead of stopping it.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletCreepBoom : Bullet
{
    public override void SetupBullet(float Damage, float TimeLive, float speed, bool ThroughEverything = false)
    {
        this.Damage = Damage;
        this.TimeLive = TimeLive;
        _bulletspeed = speed;
        _bulletrb.AddForce(transform.up * _bulletspeed, ForceMode2D.Force);
        StartCoroutine(DelayDestroy());
        isReflect = false;
        this.ThroughEverything = ThroughEverything;
    }
    public void OnTriggerEnter2D(Collider2D target)
    {
        if (target.gameObject.GetComponent<Collider2D>())
        {
            if (target.gameObject.tag == "Player")
            {
                ExcuteDamage();
            }

            if (target.tag == "Tree" || target.tag == "Wall")
            {
                ExcuteDamage();
            }
            if (target.tag == "BlockBullet" && !isReflect)
            {
                // isReflect limits the reversal to once per flight; SetupBullet clears it.
                _bulletrb.velocity = -_bulletrb.velocity;
                isReflect = true;
            }
        }
    }

    public void ExcuteDamage()
    {
        Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position, 1, 1 << LayerMask.NameToLayer("Player"));

        foreach (var hit in hits)
        {
            HeroController hero = hit.gameObject.GetComponent<HeroController>();
            if (hero != null)
            {
                hero.OnHit(Damage, false);
                Vector3 dir = hit.gameObject.transform.position - gameObject.transform.position;
                dir.Normalize();
                // dir points from the bullet to the hero, so the value passed is its negation,
                // pointing from the hero back toward the bullet.
                hero.OnKnockBack(-dir);

            }
        }

        _bulletrb.velocity = Vector2.zero;
        Despawn(transform.position);
    }
    public override IEnumerator DelayDestroy()
    {
        yield return new WaitForSeconds(TimeLive);
        // On expiry the bullet explodes at its current position instead of just despawning.
        ExcuteDamage();
    }
}
