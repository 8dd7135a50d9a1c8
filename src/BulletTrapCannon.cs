/*
 * The shot of a trap: a cannon's ball (fired with SetupBullet) or an arrow of a bow trap (shown
 * on its bone for each volley). It hurts the hero it touches with the trap cannon damage, or the
 * damage it was fired with, and is gone; a tree or a wall stops it.
 */
using UnityEngine;

public class BulletTrapCannon : Bullet
{
    public override void OnEnable()
    {
        base.OnEnable();
        Damage = DataManager.Instance.dataEnemyDefault.BulletTrapCanonDamage;
    }

    public void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "Player")
        {
            target.gameObject.GetComponent<HeroController>().OnHit(Damage, false);
            Despawn(target.transform.position);
        }
        else if (target.tag == "Tree" || target.tag == "Wall")
        {
            Despawn(transform.position);
        }
    }
}
