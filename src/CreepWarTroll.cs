/*
 * War Troll enemy that fires a pooled BulletWarTroll from its "bullet" bone on each "onatk" event
 * during an attack, and regenerates after being hit. Animation completion moves it from arrival to
 * patrol, from hurt back to chasing, from an attack to chasing or patrol, and ends the die
 * animation with EnemyDie.
 */
using UnityEngine;

public class CreepWarTroll : EnemyController
{
    private const string boneShoot = "bullet";
    public GameObject bulletKobold;
    public bool canRegen;

    private void Start()
    {
        if (!isMiniBoss)
            enemyType = Enemy_TYPE.WarTroll;
        else
            enemyType = Enemy_TYPE.MiniBossWarTroll;
    }

    public override void State_Complete(Spine.TrackEntry trackEntry)
    {
        switch (EnemyState)
        {
            case ENEMY_STATE.Income:
                SetState(ENEMY_STATE.Patrol);
                break;
            case ENEMY_STATE.Hurt:

                SetState(ENEMY_STATE.FindPlayer);
                break;
            case ENEMY_STATE.Die:
                EnemyDie();
                break;

            case ENEMY_STATE.AttackPlayer:
                if (!isPlayerInSeekZone)
                    SetState(ENEMY_STATE.Patrol);
                else
                    SetState(ENEMY_STATE.FindPlayer);
                break;
        }
    }

    public override void HandleEvent(Spine.TrackEntry trackEntry, Spine.Event eventShoot)
    {
        switch (eventShoot.Data.Name)
        {
            case "onatk":
                switch (EnemyState)
                {
                    case ENEMY_STATE.AttackPlayer:
                        Shoot();
                        break;
                }
                break;
        }
    }

    public override bool Onhit(float lostHp, bool showLostHp = true)
    {
        // Any call here turns regeneration on, including the regen calls from Update, so only the
        // clamp in Update turns it off.
        canRegen = true;
        return base.Onhit(lostHp, showLostHp);
    }

    public override void AttackPlayer()
    {
        base.AttackPlayer();

    }

    public override void EnemyHurt()
    {
        SetState(ENEMY_STATE.Hurt);
    }
    private void Shoot()
    {
        Spine.Bone bone = OnGetBoneByName(boneShoot);
        GameObject bullet = SmartPool.Instance.Spawn(bulletKobold,
            transform.TransformPoint(bone.WorldX, bone.WorldY, 0),
            transform.rotation);
        bullet.GetComponent<BulletWarTroll>().SetupBullet(damage, 10f, bulletSpeed, (bool)(gameObject.transform));
    }

    public void Update()
    {
        if (canRegen)
        {
            // Passes a negative loss of 2 hit points per second scaled by frame time, e.g. about
            // -0.033 at 60 fps, without showing the number.
            Onhit(-2 * Time.deltaTime, false);
        }
        // Regeneration stops only once hp rises above maxHp, and hp is then clamped back to maxHp.
        if (hp > maxHp)
        {
            hp = maxHp;
            canRegen = false;
        }
    }
}
