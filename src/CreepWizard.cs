/*
 * Wizard enemy that plays its own attack, hit and death sounds and fires a pooled BulletWizard
 * from the hip10 bone on each "onatk" event during an attack. Spine completion callbacks move it
 * from arrival to patrol, from hurt back to chasing, from an attack to chasing or patrol by
 * seek-zone presence, and end the die animation with EnemyDie.
 */
using UnityEngine;

public class CreepWizard : EnemyController
{
    public GameObject bulletWizard;

    private const string boneShoot = "hip10";
    public AudioClip acDie, acAtk, acHit;
    private void Start()
    {
        // Mini-bosses report their own enemy type.
        if (!isMiniBoss)
            enemyType = Enemy_TYPE.Wizard;
        else
            enemyType = Enemy_TYPE.MiniBossWizard;
        // The three clips come from the asset bundle in Start; the sound overrides below play
        // whatever was loaded there.
        acDie = AssetBundleController.Instance.LoadFromBundleSound("0_mw_death");
        acAtk = AssetBundleController.Instance.LoadFromBundleSound("0_mw_attack");
        acHit = AssetBundleController.Instance.LoadFromBundleSound("0_mw_gethit");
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
        // Events other than "onatk", or an "onatk" outside attack state, are ignored.
        switch (eventShoot.Data.Name)
        {
            case "onatk":
                switch (EnemyState)
                {
                    case ENEMY_STATE.AttackPlayer:
                        ExecuteShoot();
                        break;
                }
                break;
        }
    }
    public override void PlaySoundOnHit()
    {
        SoundController.Instance.PlaySound(acHit);
    }
    private void ExecuteShoot()
    {
        SoundController.Instance.PlaySound(acAtk);
        Spine.Bone bone = OnGetBoneByName(boneShoot);
        // Only the z rotation of the Wizard is kept for the bullet, so any x or y tilt on the
        // transform does not reach the projectile.
        Quaternion childLocalRotation = transform.rotation;
        GameObject bullet = SmartPool.Instance.Spawn(bulletWizard,
            transform.TransformPoint(bone.WorldX, bone.WorldY, 0),
            Quaternion.Euler(0, 0, childLocalRotation.eulerAngles.z));
        bullet.GetComponent<BulletWizard>().SetupBullet(damage, 4f, bulletSpeed);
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
}
