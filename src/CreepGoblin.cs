/*
 * Defines a goblin enemy with the same Spine-driven state flow as the bomb goblin: completed
 * animations advance its state, and the onatk event during AttackPlayer fires a pooled bullet from
 * a weapon bone. It also plays death and hit sounds through SoundController.
 */
using UnityEngine;
using Spine;

public class CreepGoblin : EnemyController
{
    public GameObject bulletKobold;

    public AudioClip acDie;
    public AudioClip acHit;

    private const string boneShoot = "bone20";

    public void Start()
    {
        if (!isMiniBoss)
        {
            enemyType = Enemy_TYPE.Goblin;
        }
        else
        {
            enemyType = Enemy_TYPE.MiniBossGoblin;
        }

        // These bundle loads replace any clips assigned in the inspector, so after Start the death
        // and hit sounds come from the sound bundle.
        acDie = AssetBundleController.Instance.LoadFromBundleSound("0_gg_death");
        acHit = AssetBundleController.Instance.LoadFromBundleSound("0_gg_gethit");
    }
    public override void State_Complete(TrackEntry trackEntry)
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
                // EnemyDie runs only after the death animation completes, not when the Die state
                // is set.
                EnemyDie();
                break;
            case ENEMY_STATE.AttackPlayer:
                // After an attack, the enemy chases again if the player is still in the seek zone;
                // otherwise it resumes patrolling.
                if (!isPlayerInSeekZone)
                {
                    SetState(ENEMY_STATE.Patrol);
                }
                else
                {
                    SetState(ENEMY_STATE.FindPlayer);
                }
                break;
        }
    }

    public override void HandleEvent(TrackEntry trackEntry, Spine.Event eventShoot)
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

    public override void PlaySoundOnHit()
    {
        SoundController.Instance.PlaySound(acHit);
    }

    public override void AttackPlayer()
    {
        base.AttackPlayer();
    }

    public override void EnemyHurt()
    {
        SetState(ENEMY_STATE.Hurt);
    }

    public override void PlaySoundOnDie()
    {
        SoundController.Instance.PlaySound(acDie);
    }

    /// <summary>
    /// dam dan xuat phayt tu weapon
    /// </summary>
    void Shoot()
    {
        Bone bone;
        bone = OnGetBoneByName(boneShoot);
        // The bone position is converted from skeleton to world space; the bullet takes this
        // enemy's damage and bulletSpeed.
        GameObject bullet = SmartPool.Instance.Spawn(bulletKobold, transform.TransformPoint(bone.WorldX, bone.WorldY, 0), transform.rotation);
        bullet.GetComponent<BulletEnemy>().SetupBullet(damage, 10, bulletSpeed, false);
    }
}
