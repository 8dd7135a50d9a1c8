/*
 * Enemy bullet that damages the player through HeroController. It disappears on hitting the
 * player, a BlockBullet, or a Tree or Wall.
 */
using DG.Tweening;
using UnityEngine;

public class BulletEnemy : Bullet
{
    bool spawn;
    /// <summary>
    /// Declared without override, this hides Bullet.OnEnable, so the base trail and particle reset
    /// is not part of it.
    /// </summary>
    private void OnEnable()
    {
        spawn = true;
        DOVirtual.DelayedCall(0.1f, () =>
        {
            spawn = false;
        });
    }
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
                // Within the first 0.1 seconds one Tree or Wall contact is ignored and clears the
                // flag, so a second contact despawns the bullet.
                if(!spawn)
                Despawn(target.transform.position);
                else
                {
                    spawn = false;
                }
            }
            if (target.tag == "BlockBullet")
            {
                Despawn(target.transform.position);
            }
        }
    }

    public override void ExcuteDamage(Collider2D target)
    {
        _bulletrb.velocity = Vector2.zero;
        target.gameObject.GetComponent<HeroController>().OnHit(Damage, true);
        Despawn(target.transform.position);
    }
}
