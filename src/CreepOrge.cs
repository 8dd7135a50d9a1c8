/*
 * Drives a ranged enemy that fires a three-bullet spread from its "bone10" bone each time the
 * attack animation raises "onatk" while it is in AttackPlayer. Start picks the enemy type from
 * isMiniBoss and loads the death, attack and hit clips. State_Complete chains Income to Patrol,
 * Hurt to FindPlayer and Die to EnemyDie, and sends a finished attack to Patrol or FindPlayer
 * depending on isPlayerInSeekZone.
 */
using Spine;
using UnityEngine;

public class CreepOrge : EnemyController
{
	public GameObject bulletOrge;

	private const string boneShoot = "bone10";

	public AudioClip acDie;

	public AudioClip acAtk;

	public AudioClip acHit;

	private void Start()
	{
		if (!isMiniBoss)
		{
			enemyType = Enemy_TYPE.Orge;
		}
		else
		{
			enemyType = Enemy_TYPE.MiniBossOrge;
		}
		acDie = AssetBundleController.Instance.LoadFromBundleSound("0_orge_death");
		acAtk = AssetBundleController.Instance.LoadFromBundleSound("0_orge_attack");
		acHit = AssetBundleController.Instance.LoadFromBundleSound("0_orge_gethit");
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
		// The state check drops an "onatk" event that arrives after the enemy has left
		// AttackPlayer.
		if (eventShoot.Data.Name == "onatk" && EnemyState == ENEMY_STATE.AttackPlayer)
		{
			ExecuteShoot();
		}
	}

	public override void AttackPlayer()
	{
		base.AttackPlayer();
	}

	public override void PlaySoundOnHit()
	{
		SoundController.Instance.PlaySound(acHit);
	}

	private void ExecuteShoot()
	{
		SoundController.Instance.PlaySound(acAtk);
		// The bone position is in skeleton space, and TransformPoint turns it into world space for
		// all three spawns.
		Bone bone = OnGetBoneByName(boneShoot);
		Quaternion rotation = base.transform.rotation;
		// Only the z angle of the enemy's rotation is kept. The side bullets leave 20 degrees to
		// either side, so facing 90 gives bullets at 90, 70 and 110.
		GameObject bullet = SmartPool.Instance.Spawn(bulletOrge, base.transform.TransformPoint(bone.WorldX, bone.WorldY, 0f), Quaternion.Euler(0f, 0f, rotation.eulerAngles.z));
		bullet.GetComponent<BulletEnemy>().SetupBullet(damage, 10f, bulletSpeed, false);
		GameObject bulletRight = SmartPool.Instance.Spawn(bulletOrge, base.transform.TransformPoint(bone.WorldX, bone.WorldY, 0f), Quaternion.Euler(0f, 0f, rotation.eulerAngles.z - 20f));
		bulletRight.GetComponent<BulletEnemy>().SetupBullet(damage, 10f, bulletSpeed, false);
		GameObject bulletLeft = SmartPool.Instance.Spawn(bulletOrge, base.transform.TransformPoint(bone.WorldX, bone.WorldY, 0f), Quaternion.Euler(0f, 0f, rotation.eulerAngles.z + 20f));
		bulletLeft.GetComponent<BulletEnemy>().SetupBullet(damage, 10f, bulletSpeed, false);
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
