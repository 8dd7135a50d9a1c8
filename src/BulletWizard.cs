/*
 * The magic shot of a wizard, and of Anubis's fourth skill: an enemy bullet that, when told to
 * follow, turns towards the hero for its first followTime seconds.
 */
using UnityEngine;

public class BulletWizard : BulletEnemy
{
    private float followTime;
    private bool followPlayer;

    public void SetupBullet(float Damage, float TimeLive, float speed, float followTime = 0, bool followPlayer = false)
    {
        base.SetupBullet(Damage, TimeLive, speed, false);
        this.followTime = followTime;
        this.followPlayer = followPlayer;
    }

    void FixedUpdate()
    {
        if (!followPlayer || followTime <= 0)
        {
            return;
        }
        followTime -= Time.fixedDeltaTime;
        Vector2 toHero = GamePlayController.Instance.CurrentHero.transform.position - transform.position;
        Vector2 velocity = _bulletrb.velocity;
        if (velocity == Vector2.zero)
        {
            return;
        }
        float speed = velocity.magnitude;
        _bulletrb.velocity = (velocity.normalized + toHero.normalized * 0.1f).normalized * speed;
    }
}
