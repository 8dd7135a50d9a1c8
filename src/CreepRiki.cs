/*
 * Riki enemy that fires pooled bullets on the "onatk" animation event, alternating between two
 * skeleton bones on each shot. Spine completion callbacks drive its state: arrival leads to
 * patrol, hurt leads back to chasing, an attack leads to chasing or patrol depending on whether
 * the player is in the seek zone, and the die animation ends in EnemyDie.
 */
using UnityEngine;

public class CreepRiki : EnemyController
{
    private const string boneShoot1 = "bone17";
    public GameObject bulletKobold;
    private const string boneShoot2 = "bone18";
    private float CountShoot;
    public AudioClip acDie, acAtk;
    public virtual void Start()
    {
        // Mini-boss instances report the goblin mini-boss type instead of Riki.
        if (!isMiniBoss)
            enemyType = Enemy_TYPE.Riki;
        else
            enemyType = Enemy_TYPE.MiniBossGoblin;
        // Clips are fetched from the asset bundle when Start runs, so PlaySoundOnDie and Shoot
        // rely on Start having run first.
        acDie = AssetBundleController.Instance.LoadFromBundleSound("0_Riki_die");
        acAtk = AssetBundleController.Instance.LoadFromBundleSound("0_Riki_atk");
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
    private void Shoot()
    {
        SoundController.Instance.PlaySound(acAtk);
        Spine.Bone bone;
        // CountShoot alternates the muzzle: 0 uses bone17, 1 uses bone18, 2 uses bone17 again, and
        // so on.
        if (CountShoot % 2 == 0)
        {
            bone = OnGetBoneByName(boneShoot1);
        }
        else
        {
            bone = OnGetBoneByName(boneShoot2);
        }

        // Bone coordinates are in skeleton space, so TransformPoint converts them to a world spawn
        // position.
        GameObject bullet = SmartPool.Instance.Spawn(bulletKobold,
            transform.TransformPoint(bone.WorldX, bone.WorldY, 0),
            transform.rotation);
        bullet.GetComponent<BulletEnemy>().SetupBullet(damage, 10f, bulletSpeed, false);
        CountShoot++;
    }
}
