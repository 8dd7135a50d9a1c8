/*
 * Drives a melee enemy whose attack is a charged rush. In AttackPlayer it moves toward the hero
 * and winds up with a "skill_pre" animation and a sound. After a two-second countdown, or once it
 * reaches the hero, it plays the attack with its child sword shown. FixedUpdate routes each
 * physics step by state, SetState plays the matching animation, and State_Complete moves on as
 * animations finish. ChasePlayer, OnStopAttackPlayer and SetState share the onSkill, attacking and
 * countTime fields and reset them before each new attack.
 */
using DG.Tweening;
using Spine;
using UnityEngine;

public class CreepHellbears : EnemyController, IMeleHero
{
	private EnemySwordController Sword;

	private bool attacking;

	/// <summary>
	/// This is true from the start of the wind-up until the attack animation ends or the enemy is
	/// hurt, and while it is set OnStopAttackPlayer does nothing.
	/// </summary>
	private bool onSkill;

	private float countTime;

	public AudioClip acDie;

	public AudioClip acAtk;

	private void Start()
	{
		if (!isMiniBoss)
		{
			enemyType = Enemy_TYPE.Hellbears;
		}
		else
		{
			enemyType = Enemy_TYPE.MiniBossHellbears;
		}
		acDie = AssetBundleController.Instance.LoadFromBundleSound("0_hb_death");
		acAtk = AssetBundleController.Instance.LoadFromBundleSound("0_hb_skill");
	}

	public override void StartEnemy()
	{
		base.StartEnemy();
		if (Sword == null)
		{
			// The sword is looked up only once and kept across later StartEnemy calls, and it
			// stays hidden until AttackPlayer shows it.
			Sword = GetComponentInChildren<EnemySwordController>();
			Sword.SetupData();
			Sword.gameObject.SetActive(false);
		}
	}

	public override void HandleEvent(TrackEntry trackEntry, Spine.Event e)
	{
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
			Sword.gameObject.SetActive(false);
			EnemyDie();
			break;
		case ENEMY_STATE.AttackPlayer:
		{
			if (trackEntry.animation.Name == "skill_pre")
			{
				// When the wind-up finishes, a looping "skill_on" plays while ChasePlayer runs out
				// the countdown.
				OnPlayAnimation("skill_on", true);
			}
			if (trackEntry.animation.Name == atk)
			{
				// onSkill is cleared first because OnStopAttackPlayer skips its whole reset while
				// it is set.
				onSkill = false;
				OnStopAttackPlayer();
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
		// Once dead, no later request changes the state.
		if (EnemyState == ENEMY_STATE.Die)
		{
			return;
		}
		// Requests for the current state return early, so the Idle request made on every step
		// while not playing does not restart the animation.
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
			OnPlayAnimation(run, true);
			break;
		case ENEMY_STATE.Hurt:
			// onSkill is cleared before the stop call so the reset inside it runs when the enemy
			// is hit mid-charge.
			onSkill = false;
			OnStopAttackPlayer();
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
			// Beyond 0.5 units the enemy keeps moving while it charges; within 0.5 units the
			// attack starts at once with no wind-up.
			if (direction.magnitude > 0.5f)
			{
				direction.Normalize();
				// Each step moves maxSpeed times 1.5, scaled by the step time, so maxSpeed 2 with
				// a 0.02 s step moves 0.06 units.
				posPatrol.x = base.transform.position.x + direction.x * Time.deltaTime * maxSpeed * 1.5f;
				posPatrol.y = base.transform.position.y + direction.y * Time.deltaTime * maxSpeed * 1.5f;
				posPatrol.z = 0f;
				base.transform.position = Vector3.MoveTowards(base.transform.position, posPatrol, Time.deltaTime * maxSpeed * 1.5f);
				if (!onSkill)
				{
					OnPlayAnimation("skill_pre", false);
					onSkill = true;
					countTime = 2f;
					SoundController.Instance.PlaySound(acAtk);
				}
				else
				{
					countTime -= Time.deltaTime;
					// With countTime at 2 and 0.02 s steps, the attack starts after about 100
					// steps of chasing.
					if (countTime <= 0f)
					{
						attacking = true;
						OnPlayAnimation(atk, false);
					}
				}
			}
			else
			{
				attacking = true;
				OnPlayAnimation(atk, false);
			}
		}
		// Turning is throttled to once per 0.25 s and capped at 25 degrees each time. Subtracting
		// 90 aims the local up axis at the hero: a hero straight to the local right gives atan2 0,
		// a -90 turn, clamped to -25.
		if (Time.time - trackTime >= 0.25f)
		{
			trackTime = Time.time;
			direction = base.transform.InverseTransformDirection(direction);
			float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
			Quaternion rotation = Quaternion.Euler(0f, 0f, angle - 90f);
			rotation = Quaternion.RotateTowards(Quaternion.identity, rotation, 25f);
			base.transform.rotation = rotation * base.transform.rotation;
		}
	}

	public void OnStopAttackPlayer()
	{
		if (!onSkill)
		{
			rigidbodyPresent.velocity = Vector2.zero;
			attacking = false;
			Sword.gameObject.SetActive(false);
			countTime = 2f;
			onSkill = false;
		}
	}

	public override void AttackPlayer()
	{
		// The sword is shown before the base attack logic runs.
		Sword.gameObject.SetActive(true);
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
