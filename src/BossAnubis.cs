/*
 * Drives a boss enemy through a state machine run from FixedUpdate. Above low HP it wanders inside
 * MoveRadius of its spawn point, steering away from obstacles that three short raycasts find, and
 * every 7 to 9 seconds picks an attack. At low HP it instead drifts around the hero and picks an
 * attack whenever attackCoolDown runs out. GetDecision starts a skill coroutine that sets
 * statePresent and plays a Spine animation; the bullets or minions are spawned only when that
 * animation fires its "onatk" event, and AnimationComplete then returns the boss to patrol,
 * replays skill3 or triggers skill2. Start must subscribe the Spine handlers before any of this
 * works.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using GameHelper;
using Spine.Unity;
using Spine;

public class BossAnubis : BossController
{
	protected const string die = "die";

	protected const string hurt = "hurt";

	protected const string idle = "idle";

	protected const string run = "run";

	protected const string skill1 = "skill1";

	protected const string skill2 = "skill2";

	protected const string skill4 = "skill4";

	protected const string skill3 = "skill3";

public GameObject skillEffect1;

public GameObject skillEffect2;
	public float MoveRadius = 1.5f;
	public float Attack12Radius = 3f;
	public float maxSpeed = 3f;
	protected Vector2 velocityDirection = new Vector2();
	private float angleOffset = 5f;
	protected float attackCoolDown = 2f;
	public float attackCoolDownDefault = 4f;
	protected bool recheckPlayerVelocity = true;
	public GameObject Skill1Bullet;
	private Vector3 Skill1DelayTargetPos;

	public GameObject Skill3Bullet1;
	public GameObject Skill3Bullet2;
	public float Skill3DelayExplosion;

	public GameObject Skill4Bullet;
	public float Skill4Duration;

	private float patrolTime;
	private float trackTime;
	public LayerMask MoveRaycastLayer;
	protected Vector3 posPatrol;
	private float randomIdleTime;
	public float timeUseSkill2;
	public int countExcuteSkill3;
	private float skillCooldown;
	public Vector3 StartPos = new Vector3();

	protected const string skill5 = "skill5";
	public GameObject Skill5Bullet;
	public GameObject Skill5TargetWarningPrefabs;
	public GameObject Skill5TargetWarning;
	public Vector3 Skill5TargetPosition;

	public override void Start()
	{
		GetComponent<Collider2D>().enabled = true;
		// Overwrites whatever mask was set in the inspector with these six named layers, so
		// obstacle raycasts only ever hit them.
		MoveRaycastLayer.value = (1 << LayerMask.NameToLayer("Waters")) | (1 << LayerMask.NameToLayer("Abyss")) | (1 << LayerMask.NameToLayer("Bridge"))
				                 | (1 << LayerMask.NameToLayer("Tree")) | (1 << LayerMask.NameToLayer("Stone")) | (1 << LayerMask.NameToLayer("Trap"));
		BossAnimation = this.gameObject.GetComponent<SkeletonAnimation>();
		this.stateLive = STATE_LIFE.Live;
		// Skills depend on these two subscriptions: animation events spawn the attacks and
		// completions move the state on.
		BossAnimation.state.Event += HandleEvent;
		BossAnimation.state.Complete += AnimationComplete;
		statePresent = BOSS_STATE.PATROL;
		StartPos = this.gameObject.transform.position;
		timeUseSkill2 = 0;
		attackCoolDownDefault = 4f;
		// The first attack decision comes about 3 seconds after the boss starts.
		skillCooldown = 3;
	}

	protected virtual void FixedUpdate()
	{
		if(GamePlayController.Instance.gameState == GAME_STATE.playing)
		{
			if (statePresent != BOSS_STATE.DIE)
			{
				if (bossHP != BOSS_HP.LOWHP)
				{
					
					if (statePresent == BOSS_STATE.PATROL)
					{
						this.EnemyPatrol();
					}
					else if (statePresent == BOSS_STATE.IDLE)
					{
						this.EnemyIdle();
					}
					if (statePresent == BOSS_STATE.CHASSING)
					{
						Face2FacePlayer();
					}
					// The integer overload of Random.Range excludes its maximum, so the next
					// decision comes after 7, 8 or 9 seconds. The timer restarts whatever skill is
					// then chosen.
					if (skillCooldown > 0)
					{
						skillCooldown -= Time.deltaTime;
					}
					else
					{
						skillCooldown = Random.Range(7, 10);
						GetDecision();
					}
				}
				else
				{
					// At low HP the patrol, idle and chasing states are ignored and movement plus
					// decisions come only from TrackAndAttack.
					TrackAndAttack();
				}
			}
		}
	}

	/// <summary>
	/// Low-HP behaviour. The boss turns toward the hero, moves along velocityDirection and calls
	/// GetDecision each time attackCoolDown reaches zero.
	/// </summary>
	public virtual void TrackAndAttack()
	{
		Face2FacePlayer();
		if (attackCoolDown > 0f)
		{
			attackCoolDown -= Time.deltaTime;
			// A standing hero makes the boss head within ±90° of the line to the hero. A moving
			// hero makes it head within ±90° of the hero's velocity. The recheck flag limits
			// re-picking to once every 1 to 2 seconds.
			if (GamePlayController.Instance.CurrentHero.VectorVelocity == Vector3.zero)
			{
				if (this.recheckPlayerVelocity)
				{
					velocityDirection = RotateVector(GamePlayController.Instance.CurrentHero.gameObject.transform.position - this.gameObject.transform.position, Random.Range(-90, 90));
					recheckPlayerVelocity = false;
					DOVirtual.DelayedCall(Random.Range(1f, 2f), delegate {recheckPlayerVelocity = true;});
				}
			}
			else 
			if (this.recheckPlayerVelocity)
			{
				velocityDirection = RotateVector(GamePlayController.Instance.CurrentHero.VectorVelocity, Random.Range(-90, 90));
				recheckPlayerVelocity = false;
			DOVirtual.DelayedCall(Random.Range(1f, 2f), delegate {recheckPlayerVelocity = true;});
			}
			if (statePresent == BOSS_STATE.PATROL)
			{
				SetAnimation(run, true, SKILL_USE.None);
			}
		}
		else
		{
			// Resets to attackCoolDownDefault, which Start sets to 4, so attacks at low HP come
			// about every 4 seconds plus the skill's own duration.
			attackCoolDown = attackCoolDownDefault;
			GetDecision();
		}
		// The step length is deltaTime × maxSpeed. With maxSpeed 3 and a 0.02 s step the boss
		// moves 0.06 units, and MoveTowards is capped at that same distance, so it reaches
		// posPatrol exactly.
		velocityDirection.Normalize();
		posPatrol.x = (transform.position.x + (velocityDirection.x * Time.deltaTime * maxSpeed));
		posPatrol.y = (transform.position.y + (velocityDirection.y * Time.deltaTime * maxSpeed));
		posPatrol.z = 0;
		transform.position = Vector3.MoveTowards(transform.position, posPatrol, Time.deltaTime * maxSpeed);
	}

	/// <summary>
	/// Turns the boss at most 25° per call toward the hero. The direction is taken in local space
	/// and 90° is subtracted because the sprite faces its local up axis. Example: a hero straight
	/// to the local right gives angle 0, a target of −90° and a clamped turn of −25° this step.
	/// </summary>
	public void Face2FacePlayer()
	{
		Vector3 direction = GamePlayController.Instance.CurrentHero.transform.position - this.transform.position;
		direction = transform.InverseTransformDirection(direction);

		float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
		Quaternion targetRoatation = Quaternion.Euler(0, 0, angle - 90);
		targetRoatation = Quaternion.RotateTowards(Quaternion.identity, targetRoatation, 25);
		transform.rotation = targetRoatation * transform.rotation;
	}

	/// <summary>
	/// Counts randomIdleTime down and switches back to PATROL once it is zero or below.
	/// </summary>
	public void EnemyIdle()
	{
		statePresent = BOSS_STATE.IDLE;
		if (this.randomIdleTime > 0f)
		{
			this.randomIdleTime -= Time.deltaTime;
		}
		else
			statePresent = BOSS_STATE.PATROL;
	}

	/// <summary>
	/// When patrolTime has run out, picks a new heading for 7 to 9 seconds. Each component is an
	/// integer from −2 to 1, so the vector can be zero; EnemyRaycastTing re-rolls a zero heading.
	/// </summary>
	public void EnemyPatrol()
	{
		if (this.patrolTime <= 0f)
		{
			patrolTime = Random.Range(7, 10);
			velocityDirection = new Vector3(Random.Range(-2, 2), Random.Range(-2, 2), 0);
			velocityDirection.Normalize();
			SetAnimation(run, true, SKILL_USE.None);
		}
		EnemyRaycastTing();
	}

	/// <summary>
	/// Steers and moves the patrolling boss. Obstacle checks run at most every 0.5 s. Three 2-unit
	/// rays are cast along the boss's up axis from local points (−1,−1), (0,1) and (1,−1).
	/// </summary>
	public void EnemyRaycastTing()
	{
		if (Time.time - this.trackTime >= 0.5f)
		{
			this.trackTime = Time.time;
			//xac dinh huong vector cua raycast
			RaycastHit2D hitLeft = Physics2D.Raycast(this.transform.TransformPoint(new Vector3(-1, -1, 0)), this.gameObject.transform.up, 2f, MoveRaycastLayer);
			RaycastHit2D hitTop = Physics2D.Raycast(this.transform.TransformPoint(new Vector3(0, 1, 0)), this.gameObject.transform.up, 2f, MoveRaycastLayer);
			RaycastHit2D hitRight = Physics2D.Raycast(this.transform.TransformPoint(new Vector3(1, -1, 0)), this.gameObject.transform.up, 2f, MoveRaycastLayer);
			// A hit on the left side only, or on left and top, turns the heading clockwise by
			// angleOffset (5°). The mirrored cases on the right turn it counter-clockwise.
			if (hitLeft.collider != null && hitTop.collider == null)
			{
				velocityDirection = RotateVector(velocityDirection, -angleOffset);
			}
			else if (hitLeft.collider != null && hitTop.collider != null && hitRight.collider == null)
			{
				velocityDirection = RotateVector(velocityDirection, -angleOffset);
			}
			else if (hitRight.collider != null && hitTop.collider == null)
			{
				velocityDirection = RotateVector(velocityDirection, angleOffset);
			}
			else if (hitRight.collider != null && hitTop.collider != null && hitLeft.collider == null)
			{
				velocityDirection = RotateVector(velocityDirection, angleOffset);
			}
			else if (hitLeft.collider != null && hitTop.collider != null && hitRight.collider != null)
			{
				// When all three rays hit, the boss turns away from the nearer side if the
				// distances differ by more than 0.1. Otherwise it reverses. Example: right 1.5 and
				// left 1.2 gives 0.3, which turns it clockwise.
				float distanceDif = hitRight.distance - hitLeft.distance;

				if (distanceDif > 0)
				{
					if (distanceDif > 0.1f)
					{
						velocityDirection = RotateVector(velocityDirection, -angleOffset);
					}
					else
					{
						// Rotating by 0 returns the negated vector unchanged, so this line
						// reverses the heading.
						velocityDirection = RotateVector(-velocityDirection, 0);
					}
				}
				else
				if (hitLeft.distance == hitRight.distance)
				{
					velocityDirection = RotateVector(-velocityDirection, 0);
				}
				else
				if (distanceDif < -0.1f)
				{
					velocityDirection = RotateVector(velocityDirection, angleOffset);
				}
				else
				{
					velocityDirection = RotateVector(-velocityDirection, 0);
				}
			}
		}
		velocityDirection.Normalize();
		if (velocityDirection == Vector2.zero)
		{
			velocityDirection = new Vector3(Random.Range(-2, 2), Random.Range(-2, 2), 0);
			velocityDirection.Normalize();
		}
		posPatrol.x = (transform.position.x + (velocityDirection.x * Time.deltaTime * maxSpeed));
		posPatrol.y = (transform.position.y + (velocityDirection.y * Time.deltaTime * maxSpeed));
		posPatrol.z = 0;
		// A step that would end at or beyond MoveRadius from StartPos is not taken. patrolTime is
		// zeroed instead, so the next EnemyPatrol picks a fresh heading.
		if (Vector3.Distance(posPatrol, StartPos) >= MoveRadius)
		{
			this.patrolTime = 0;
		}
		else
		{
			transform.position = Vector3.MoveTowards(transform.position, posPatrol, Time.deltaTime * maxSpeed);
			this.Rotation();
			this.patrolTime -= Time.deltaTime;
		}
	}

	//Ve raycast cua enemy
	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawRay(this.transform.TransformPoint(new Vector3(-1, 0, 0)), this.gameObject.transform.up.normalized * 3f);
		Gizmos.DrawRay(this.transform.TransformPoint(new Vector3(1, 0, 0)), this.gameObject.transform.up.normalized * 3f);
		Gizmos.DrawRay(this.transform.TransformPoint(new Vector3(0, 1, 0)), this.gameObject.transform.up.normalized * 3f);
		Gizmos.DrawRay(this.transform.position, velocityDirection);
	}

	/// <summary>
	/// Same 25°-per-call turn as Face2FacePlayer, but toward the current movement heading instead
	/// of the hero.
	/// </summary>
	public void Rotation()
	{
		Vector3 direction = velocityDirection;
		direction = transform.InverseTransformDirection(direction);
		float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
		angle = angle - 90;
		Quaternion targetRoatation = Quaternion.Euler(0, 0, angle);
		targetRoatation = Quaternion.RotateTowards(Quaternion.identity, targetRoatation, 25);
		transform.rotation = targetRoatation * transform.rotation;
	}

	/// <summary>
	/// Standard 2D rotation, counter-clockwise for positive degrees. Example: (1,0) rotated by 90
	/// gives (0,1).
	/// </summary>
	public Vector2 RotateVector(Vector2 v, float angle)
	{
		float radian = angle * Mathf.Deg2Rad;
		float _x = v.x * Mathf.Cos(radian) - v.y * Mathf.Sin(radian);
		float _y = v.x * Mathf.Sin(radian) + v.y * Mathf.Cos(radian);
		return new Vector2(_x, _y);
	}

	/// <summary>
	/// Allows skill2 at most once every 20 seconds of game time. A true result tells the completion
	/// handlers not to return the boss to patrol, because the summon is about to play after a 2 s
	/// delay.
	/// </summary>
	public bool CheckSkill2()
	{
		if (Time.time - timeUseSkill2 >= 20f)
		{
			timeUseSkill2 = Time.time;
			statePresent = BOSS_STATE.SKILL2;
			StartCoroutine(DoSkill2(2f));
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// A hero within Attack12Radius gets the close attack: skill1, or skill5 at low HP. A hero
	/// farther away gets skill3 or skill4 with equal chance.
	/// </summary>
	void GetDecision()
	{
		Debug.Log("GetDecision");
		if (bossHP != BOSS_HP.LOWHP)
		{
			if (Vector3.Distance(this.gameObject.transform.position, GamePlayController.Instance.CurrentHero.gameObject.transform.position) < this.Attack12Radius)
			{
				statePresent = BOSS_STATE.SKILL1;
				StartCoroutine(DoSkill1(0));
			}
			else
			{
				if (UnityEngine.Random.Range(0f, 1f) < 0.5f)
				{
					StartCoroutine(DoSkill3(0));
				}
				else
				{
					StartCoroutine(DoSkill4(0));
				}
			}
		}
		else
		{
			if (Vector3.Distance(this.gameObject.transform.position, GamePlayController.Instance.CurrentHero.gameObject.transform.position) < this.Attack12Radius)
			{
				statePresent = BOSS_STATE.SKILL5;
				StartCoroutine(DoSkill5(0));
			}
			else
			{
				if (UnityEngine.Random.Range(0f, 1f) < 0.5f)
				{
					StartCoroutine(DoSkill3(0));
				}
				else
				{
					StartCoroutine(DoSkill4(0));
				}
			}
		}
	}
	private IEnumerator DoSkill1(float delay)
	{
		// Starts sampling the hero's position every Skill3DelayExplosion − 0.01 s, so Skill1
		// bullets land where the hero recently was. ExecutedSkill1 cancels this sampling.
		InvokeRepeating("SaveSkill1DelayTargetPos", Skill3DelayExplosion - 0.01f, Skill3DelayExplosion - 0.01f);
		yield return new WaitForSeconds(delay);
		statePresent = BOSS_STATE.SKILL1;
		SetAnimation(skill1, false, SKILL_USE.Skill1);
	}
	/// <summary>
	/// Drops five bullets at the latest sampled hero position, spaced Skill3DelayExplosion apart,
	/// and stops sampling after eight intervals. Example: a spacing of 0.5 gives bullets at 0, 0.5,
	/// 1, 1.5 and 2 s, and sampling stops at 4 s.
	/// </summary>
	private void ExecutedSkill1()
	{
		for (int i = 0; i < 5; i++)
		{
			DOVirtual.DelayedCall(Skill3DelayExplosion * i, () =>
			{
				GameObject bullet = SmartPool.Instance.Spawn(Skill1Bullet, Skill1DelayTargetPos, Quaternion.identity);
				Debug.Log(listBossSkills[0].TimeAlive);
				bullet.GetComponent<Boss2BulletSkill3>().SetUpdate(listBossSkills[0].DamageEffect, listBossSkills[0].TimeAlive);
			});
		}
		DOVirtual.DelayedCall(Skill3DelayExplosion * 8, () =>
		{
			CancelInvoke("SaveSkill1DelayTargetPos");
		});
	}
	private IEnumerator DoSkill2(float delay)
	{
		yield return new WaitForSeconds(delay);
		statePresent = BOSS_STATE.SKILL2;
		SetAnimation(skill2, false, SKILL_USE.Skill2);
	}
	/// <summary>
	/// Summons three Mommy enemies at random offsets from −2 to 1 units on each axis, each with an
	/// arrival effect.
	/// </summary>
	private void ExecutedSkill2()
	{
		//spawn 3 minion
		for (int i = 0; i < 3; i++)
		{
			Vector3 pos = GetRandomSpawnPos();
			GamePlayController.Instance.ShowEffectIncomeEnemy(pos, Quaternion.identity);
			var enemyObj = DataManager.Instance.IntantiateEnemy(Enemy_TYPE.Mommy, pos);
			EnemyController enemyController = enemyObj.GetComponent<EnemyController>();
			enemyController.GetDataEnemy(Enemy_TYPE.Mommy, 1);
		}
	}
	private Vector3 GetRandomSpawnPos()
	{
		return this.transform.position + new Vector3(Random.Range(-2, 2), Random.Range(-2, 2), 0);
	}
	private IEnumerator DoSkill3(float delay)
	{
		// Resets the volley count so a new skill3 sequence starts from its first volley.
		countExcuteSkill3 = 0;
		yield return new WaitForSeconds(delay);
		statePresent = BOSS_STATE.SKILL3;
		SetAnimation(skill3, false, SKILL_USE.Skill3);
	}
	private void SaveSkill1DelayTargetPos()
	{
		if(GamePlayController.Instance.CurrentHero != null)
		{
			Skill1DelayTargetPos = GamePlayController.Instance.CurrentHero.gameObject.transform.position;
		}
	}
	/// <summary>
	/// Fires a ring of 18 bullets from the "wp" bone at 0°, 20°, … 340°, each with 0 to 19° of
	/// random jitter. The first two volleys use Skill3Bullet1 with listBossSkills[2]; later ones
	/// use Skill3Bullet2 with listBossSkills[3].
	/// </summary>
	private void ExecutedSkill3()
	{
		countExcuteSkill3++;
		Bone bone = OnGetBoneByName("wp");
		float angle = -20;
		for (int i = 0; i < 18; i++)
		{
			angle += 20;
			if(countExcuteSkill3 <= 2)
			{
				GameObject bullet = SmartPool.Instance.Spawn(Skill3Bullet1, this.transform.TransformPoint(bone.WorldX, bone.WorldY, 0), Quaternion.Euler(0, 0, Random.Range(0, 20) - angle));
				bullet.GetComponent<BulletEnemy>().SetupBullet(listBossSkills[2].DamageEffect, listBossSkills[2].TimeAlive, listBossSkills[2].Speed, false);
			}
			else
			{
				GameObject bullet = SmartPool.Instance.Spawn(Skill3Bullet2, this.transform.TransformPoint(bone.WorldX, bone.WorldY, 0), Quaternion.Euler(0, 0, Random.Range(0, 20) - angle));
				bullet.GetComponent<BulletEnemy>().SetupBullet(listBossSkills[3].DamageEffect, listBossSkills[3].TimeAlive, listBossSkills[3].Speed, false);
			}
		}
	}
	private IEnumerator DoSkill4(float delay)
	{
		yield return new WaitForSeconds(delay);
		statePresent = BOSS_STATE.SKILL4;
		SetAnimation(skill4, false, SKILL_USE.Skill4);
	}
	/// <summary>
	/// Fires five BulletWizard bullets from the "wp" bone, spread 72° apart with random jitter,
	/// using listBossSkills[4].
	/// </summary>
	private void ExecutedSkill4()
	{
		Bone bone = OnGetBoneByName("wp");
		float angle = -72;
		for (int i = 0; i < 5; i++)
		{
			angle += 72;
			GameObject bullet = SmartPool.Instance.Spawn(Skill4Bullet, this.transform.TransformPoint(bone.WorldX, bone.WorldY, 0), Quaternion.Euler(0, 0, Random.Range(0, 20) - angle));
			bullet.GetComponent<BulletWizard>().SetupBullet(listBossSkills[4].DamageEffect, listBossSkills[4].TimeAlive, listBossSkills[4].Speed, 3f, true);
		}
	}
	private IEnumerator DoSkill5(float delay)
	{
		yield return new WaitForSeconds(delay);
		statePresent = BOSS_STATE.SKILL5;
		// Captures the hero's position when the animation starts, so the strike lands where the
		// hero was and not where the hero is when it hits.
		Skill5TargetPosition = GamePlayController.Instance.CurrentHero.transform.position;
		SetAnimation(skill5, false, SKILL_USE.Skill5);
	}
	/// <summary>
	/// Parenting to the boss makes the strike move with the boss. It is despawned after 5 seconds.
	/// </summary>
	private void ExecutedSkill5()
	{
		var skill5BulletObj = SmartPool.Instance.Spawn(Skill5Bullet, Skill5TargetPosition, Quaternion.identity);
		skill5BulletObj.transform.parent = this.gameObject.transform;
		DOVirtual.DelayedCall(5, () =>
		{
			SmartPool.Instance.Despawn(skill5BulletObj);
		});

	}
	/// <summary>
	/// Spine events drive the attacks. "onatk" runs the matching Executed method, and a skill3
	/// volley is fired only while the state is still SKILL3. "oneffect" spawns the weapon effect.
	/// </summary>
	private void HandleEvent(TrackEntry trackEntry, Spine.Event eventShoot)
	{
		switch (eventShoot.Data.Name)
		{
			case "onatk":
				switch (trackEntry.animation.name)
				{
					// skill 1
					case skill1:
						{
							ExecutedSkill1();
							break;
						}
					// skill 2
					case skill2:
						{
							ExecutedSkill2();
							break;
						}
					// skill 3
					case skill3:
						{
							if (statePresent == BOSS_STATE.SKILL3)
							{
								ExecutedSkill3();
							}
							break;
						}
					case skill4:
						{
							ExecutedSkill4();
							break;
						}
					case skill5:
						{
							ExecutedSkill5();
							break;
						}
				}
				break;

			case "oneffect":
				switch (trackEntry.animation.name)
				{
					case skill1:
					{
						this.OnShowSkillEffect1();
						break;
					}
			case skill2:
					{
						this.OnShowSkillEffect1();
						break;
					}
				}
				break;
		}
	}
	/// <summary>
	/// Each finished attack sends the boss back to PATROL, unless skill2 was just triggered or HP
	/// is low. skill3 instead waits 3 s in patrol and replays until three volleys have fired.
	/// </summary>
	private void AnimationComplete(TrackEntry trackEntry)
	{
		if (statePresent != BOSS_STATE.DIE)
		{
			switch (trackEntry.animation.name)
			{
				// skill 1
				case skill1:
					{
						if (!CheckSkill2() && bossHP != BOSS_HP.LOWHP)
						{
							statePresent = BOSS_STATE.PATROL;
						}
						break;
					}
				// skill 2
				case skill2:
					{
						if (bossHP != BOSS_HP.LOWHP)
						{
							statePresent = BOSS_STATE.PATROL;
						}
						break;
					}
				// skill 3
				case skill3:
					{
						if (countExcuteSkill3 < 3)
						{
							statePresent = BOSS_STATE.PATROL;
							DOVirtual.DelayedCall(3, () =>
							{
								// DOTween delayed calls are not stopped by StopAllCoroutines in
								// OnDie, so the replay checks for death itself.
								if (statePresent == BOSS_STATE.DIE) return;
								statePresent = BOSS_STATE.SKILL3;
								SetAnimation(skill3, false, SKILL_USE.Skill3);
							});
						}
						else if (!CheckSkill2() && bossHP != BOSS_HP.LOWHP)
						{
							statePresent = BOSS_STATE.PATROL;
						}
						break;
					}
				case skill4:
					{
						if (!CheckSkill2() && bossHP != BOSS_HP.LOWHP)
						{
							statePresent = BOSS_STATE.PATROL;
						}
						break;
					}
				case skill5:
					{
						if (!CheckSkill2() && bossHP != BOSS_HP.LOWHP)
						{
							statePresent = BOSS_STATE.PATROL;
						}
						break;
					}
			}
		}
		else
		{
			// Reached once the boss is dead, when the die animation set by OnDie finishes. What
			// follows depends on the game mode.
			BossAnimation.gameObject.GetComponent<MeshRenderer>().sortingLayerName = "Enemy";
			if (GlobalData.ModeGame == MODE_GAME.CAMPAIGN)
			{
				bossCamp.OnBossDie();
			}
			else if(GlobalData.ModeGame == MODE_GAME.ASTROLOGY)
			{
				StartCoroutine(GamePlayController.Instance.OnVictory());
			}


		}
	}

	/// <summary>
	/// A looping animation is restarted only when it differs from the current one, so repeated
	/// calls to run do not reset it. A non-looping animation always restarts. delayAction runs at
	/// once, not when the animation ends.
	/// </summary>
	private void SetAnimation(string animName, bool Looping, SKILL_USE skillUsing, System.Action delayAction = null)
	{
		this.skillUse = skillUsing;
		if (!Looping || BossAnimation.AnimationName != animName)
		{
			BossAnimation.state.SetAnimation(0, animName, Looping);
		}
		if (delayAction != null) delayAction();
	}
	
	/// <summary>
	/// Spawns the effect at the weapon bone's world position and does nothing if the bone is not
	/// found.
	/// </summary>
	private void OnShowSkillEffect1()
	{
		Bone bone = OnGetBoneByName("wp");
		if (bone != null)
		{
			SmartPool.Instance.Spawn(skillEffect1, this.transform.TransformPoint(bone.WorldX, bone.WorldY, 0), Quaternion.identity);
		}
	}
	private void OnShowSkillEffectL()
	{
		Bone bone = OnGetBoneByName("wp");
		if (bone != null)
		{
			SmartPool.Instance.Spawn(skillEffect2, this.transform.TransformPoint(bone.WorldX, bone.WorldY, 0), Quaternion.identity);
		}
	}
	private void OnShowSkillEffectR()
	{
		Bone bone = OnGetBoneByName("e_skill_R");
		if (bone != null)
		{
			SmartPool.Instance.Spawn(skillEffect2, this.transform.TransformPoint(bone.WorldX, bone.WorldY, 0), Quaternion.identity);
		}
	}
	/// <summary>
	/// Keeps the spawned warning instance so OnHideSkill5TargetWarning can despawn that same
	/// object.
	/// </summary>
	private void OnShowSkill5TargetWarning()
	{
		this.Skill5TargetWarning = SmartPool.Instance.Spawn(Skill5TargetWarningPrefabs, Skill5TargetPosition, Quaternion.identity);
	}
	private void OnHideSkill5TargetWarning()
	{
		SmartPool.Instance.Despawn(Skill5TargetWarning);
	}

	/// <summary>
	/// Stopping coroutines cancels any skill that is still waiting to start. DIE stops both
	/// FixedUpdate and the attack-completion logic, and disabling the collider stops further hits.
	/// </summary>
	public override void OnDie()
	{
		base.OnDie();
		StopAllCoroutines();
		this.statePresent = BOSS_STATE.DIE;
		GetComponent<Collider2D>().enabled = false;
		SetAnimation(die, false, SKILL_USE.None);
	}
}
