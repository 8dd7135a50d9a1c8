/*
 * The weapon a green troll throws: an enemy bullet that hurts the hero it hits.
 */
using UnityEngine;

public class BulletGreenTroll : BulletEnemy
{
    public void SetupBullet(float Damage, float TimeLive, float speed, Transform owner)
    {
        base.SetupBullet(Damage, TimeLive, speed, false);
    }
}
