/*
 * Drives a ranged enemy that fires one pooled bullet each time its attack animation raises an
 * "onatk" event while it is in AttackPlayer. Start picks the enemy type from isMiniBoss and loads
 * the death and attack clips. State_Complete chains the states: Income leads to Patrol, Hurt to
 * FindPlayer, Die to EnemyDie, and a finished attack goes to Patrol or FindPlayer depending on
 * isPlayerInSeekZone.
 */
using Spine;
using UnityEngine;

public class CreepGreenTroll : EnemyController
{
	private const string boneShoot = "bullet";

	public GameObject bulletKobold;

	public AudioClip acDie;

	public AudioClip acAtk;

	private void Start()
	{
		if (!isMiniBoss)
		{
			enemyType = Enemy_TYPE.GreenTroll;
		}
		else
		{
			enemyType = Enemy_TYPE.MiniBossGreenTroll;
		}
		acDie = AssetBundleController.Instance.LoadFromBundleSound("0_green_death");
		acAtk = AssetBundleController.Instance.LoadFromBundleSound("0_green_attack");
	}

	public override void State_Complete (TrackEntry trackEntry)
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
		// The state check drops an "onatk" event that arrives after the enemy has already left
		// AttackPlayer.
		if (eventShoot.Data.Name == "onatk" && EnemyState == ENEMY_STATE.AttackPlayer)
		{
			Shoot();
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
		Bone bone = OnGetBoneByName(boneShoot);
		// The bone position is in skeleton space, and TransformPoint turns it into world space, so
		// the bullet starts at that bone and takes the enemy's full rotation.
		GameObject bullet = SmartPool.Instance.Spawn(bulletKobold, base.transform.TransformPoint(bone.WorldX, bone.WorldY, 0f), base.transform.rotation);
		bullet.GetComponent<BulletGreenTroll>().SetupBullet(damage, 10f, bulletSpeed, base.gameObject.transform);
	}
}
