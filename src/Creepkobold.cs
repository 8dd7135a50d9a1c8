/*
 * Drives a melee enemy that chases the hero in AttackPlayer and, once within 0.8 units, plays the
 * "atk_test" animation with its attack sound. Its child sword is enabled when that animation
 * raises "onatk". FixedUpdate routes each physics step by state, SetState plays the animation for
 * each state and clears attacking on entering AttackPlayer, and State_Complete moves on when an
 * animation ends. A stun hides the sword and freezes the skeleton and the step logic for a set
 * time.
 */
using DG.Tweening;
using Spine;
using UnityEngine;

public class Creepkobold : EnemyController, IMeleHero
{
	private EnemySwordController Sword;

	/// <summary>
	/// This is a bit mask over the Stone, Tree, Waters and Abyss layers, built by shifting each
	/// NameToLayer index into its own bit.
	/// </summary>
	private LayerMask layerDashObstacle;

	private bool attacking;

	public AudioClip acDie;

	public AudioClip acAtk;

	public AudioClip acHit;

	private void Start()
	{
		enemyType = Enemy_TYPE.Kobold;
		layerDashObstacle.value = (1 << LayerMask.NameToLayer("Stone") | 1 << LayerMask.NameToLayer("Tree") | 1 << LayerMask.NameToLayer("Waters") | 1 << LayerMask.NameToLayer("Abyss"));
		acDie = AssetBundleController.Instance.LoadFromBundleSound("0_goblin_death");
		acAtk = AssetBundleController.Instance.LoadFromBundleSound("0_goblin_attack");
		acHit = AssetBundleController.Instance.LoadFromBundleSound("0_goblin_gethit");
	}

	public override void StartEnemy()
	{
		base.StartEnemy();
		if (Sword == null)
		{
			// The sword is looked up only once and kept across later StartEnemy calls, and it
			// stays hidden until the attack event.
			Sword = GetComponentInChildren<EnemySwordController>();
			Sword.SetupData();
			Sword.gameObject.SetActive(false);
		}
	}

	public override void HandleEvent(TrackEntry trackEntry, Spine.Event e)
	{
		// Showing the sword on this event ties the hit window to the animation's timing.
		if (e.Data.name == "onatk")
		{
			Sword.gameObject.SetActive(true);
		}
	}

	public override void State_Complete(TrackEntry trackEntry)
	{
		switch (EnemyState)
		{
		case ENEMY_STATE.Income:
			SetState(ENEMY_STATE.Patrol);
			break;
		case ENEMY_STATE.Hurt:
			attacking = false;
			SetState(ENEMY_STATE.FindPlayer);
			break;
		case ENEMY_STATE.Die:
			EnemyDie();
			break;
		case ENEMY_STATE.AttackPlayer:
		{
			// This name must match the literal played in ChasePlayer; the atk field is not used
			// here, so any other animation finishing leaves the attack running.
			if (trackEntry.animation.Name == "atk_test")
			{
				attacking = false;
				if (!isPlayerInSeekZone)
				{
					SetState(ENEMY_STATE.Patrol);
				}
				else
				{
					SetState(ENEMY_STATE.FindPlayer);
				}
			}
			break;
		}
		}
	}

	protected override void FixedUpdate()
	{
		// While the game is not playing, Idle is requested on every step and SetState ignores the
		// repeats.
		if (GamePlayController.Instance.gameState != GAME_STATE.playing)
		{
			SetState(ENEMY_STATE.Idle);
		}
		else if (!isStuned)
		{
			if (isKnockBack)
			{
				DoKnockBack();
				return;
			}
			switch (EnemyState)
			{
			// FindPlayer returns here so ChasePlayer does not also run in that step, while a state
			// set during EnemyPatrol or EnemyIdle is seen by the check below.
			case ENEMY_STATE.FindPlayer:
				TrackAndAttack();
				return;
			case ENEMY_STATE.Patrol:
				EnemyPatrol();
				break;
			case ENEMY_STATE.Idle:
				EnemyIdle();
				break;
			}
			if (EnemyState == ENEMY_STATE.AttackPlayer)
			{
				ChasePlayer();
			}
		}
	}

	public override void SetState(ENEMY_STATE state)
	{
		// Once dead, no later request changes the state, and requests for the current state do not
		// restart its animation.
		if (EnemyState == ENEMY_STATE.Die)
		{
			return;
		}
		if (state == EnemyState)
		{
			return;
		}
		EnemyState = state;
		switch (state)
		{
		case ENEMY_STATE.Idle:
			OnPlayAnimation(idle, true);
			break;
		case ENEMY_STATE.Patrol:
			OnPlayAnimation(run, true);
			break;
		case ENEMY_STATE.FindPlayer:
			OnPlayAnimation(run, true);
			break;
		case ENEMY_STATE.AttackPlayer:
			// Clearing attacking here lets ChasePlayer start a fresh approach each time the state
			// is entered, even if the last attack did not finish.
			attacking = false;
			break;
		case ENEMY_STATE.Hurt:
			Sword.gameObject.SetActive(false);
			OnPlayAnimation(hurt, false);
			break;
		case ENEMY_STATE.Income:
			OnPlayAnimation(income, false);
			break;
		case ENEMY_STATE.Die:
			OnPlayAnimation(die, false);
			break;
		}
	}

	private void ChasePlayer()
	{
		Vector3 direction = GamePlayController.Instance.CurrentHero.transform.position - base.transform.position;
		if (!attacking)
		{
			// Each step moves maxSpeed times 1.5, scaled by the step time, so maxSpeed 2 with a
			// 0.02 s step moves 0.06 units toward the hero.
			if (direction.magnitude > 0.8f)
			{
				direction.Normalize();
				posPatrol.x = base.transform.position.x + direction.x * Time.deltaTime * maxSpeed * 1.5f;
				posPatrol.y = base.transform.position.y + direction.y * Time.deltaTime * maxSpeed * 1.5f;
				posPatrol.z = 0f;
				base.transform.position = Vector3.MoveTowards(base.transform.position, posPatrol, Time.deltaTime * maxSpeed * 1.5f);
			}
			else
			{
				attacking = true;
				// The sound plays once per attack, at the moment attacking switches on.
				SoundController.Instance.PlaySound(acAtk);
				OnPlayAnimation("atk_test", false);
			}
		}
		// Turning runs every step, up to 25 degrees each time, and subtracting 90 aims the local
		// up axis at the hero.
		direction = base.transform.InverseTransformDirection(direction);
		float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
		Quaternion rotation = Quaternion.Euler(0f, 0f, angle - 90f);
		rotation = Quaternion.RotateTowards(Quaternion.identity, rotation, 25f);
		base.transform.rotation = rotation * base.transform.rotation;
	}

	public void OnStopAttackPlayer()
	{
		// This only stops rigidbody motion and hides the sword; attacking is left for
		// State_Complete or SetState to clear.
		rigidbodyPresent.velocity = Vector2.zero;
		Sword.gameObject.SetActive(false);
	}

	public override void PlaySoundOnHit()
	{
		SoundController.Instance.PlaySound(acHit);
	}

	public override void PlaySoundOnDie()
	{
		SoundController.Instance.PlaySound(acDie);
	}

	public override void AttackPlayer()
	{
		base.AttackPlayer();
	}

	public override void OnStuned(float time)
	{
		Sword.gameObject.SetActive(false);
		// A timeScale of 0 freezes the skeleton, and isStuned makes FixedUpdate skip all logic
		// until the delayed call restores both after time seconds.
		skeletonAnimation.timeScale = 0f;
		AutoDespawnAfterFinishAnimation stunEffect = GamePlayController.Instance.ShowEffectEnemyStun(base.transform.position, Quaternion.identity).GetComponent<AutoDespawnAfterFinishAnimation>();
		stunEffect.delay = time;
		stunEffect.PlayAnimation();
		isStuned = true;
		DOVirtual.DelayedCall(time, delegate
		{
			skeletonAnimation.timeScale = 1f;
			isStuned = false;
		});
	}

	public override void EnemyHurt()
	{
		SetState(ENEMY_STATE.Hurt);
	}
}
