/*
 * Melee Treant enemy that swings a child sword, periodically casts a skill, and strafes around the
 * hero while waiting to attack. FixedUpdate routes each physics step by state: FindPlayer runs
 * TrackAndAttack, which counts down the skill and attack timers and moves the Treant, and
 * AttackPlayer runs ChasePlayer, which closes in and starts the attack animation within reach. The
 * attacking flag keeps that animation from restarting until its completion clears it.
 */
using Spine.Unity;
using Spine;
using UnityEngine;
using DG.Tweening;

public class CreepTreant : EnemyController, IMeleHero
{
    public GameObject SKillEffect;
    public float SkillCoolDownDefault = 9f;
    private float SkillCoolDown = 9f;
    /// <summary>
    /// Found once in StartEnemy and kept hidden except from AttackPlayer until OnStopAttackPlayer.
    /// </summary>
    private EnemySwordController Sword;
    private bool attacking;

    private void Start()
    {
        enemyType = Enemy_TYPE.Treant;
    }
    public override void StartEnemy()
    {
        base.StartEnemy();
        // The lookup runs only while Sword is unset, so later StartEnemy calls keep the sword
        // already set up.
        if (Sword == null)
        {
            Sword = GetComponentInChildren<EnemySwordController>();
            Sword.SetupData();
            Sword.gameObject.SetActive(false);
        }
    }
    public override void HandleEvent(TrackEntry trackEntry, Spine.Event e)
    {
        // Any event fired while in Skill spawns the effect at the Treant's position; the event
        // name is not checked.
        switch (EnemyState)
        {
            case ENEMY_STATE.Skill:
                SmartPool.Instance.Spawn(SKillEffect, gameObject.transform.position, gameObject.transform.rotation);
                break;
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
                SetState(ENEMY_STATE.FindPlayer);
                break;
            case ENEMY_STATE.Die:
                EnemyDie();
                break;
            case ENEMY_STATE.AttackPlayer:
                // Only completion of the atk animation ends the attack, so other animations
                // completing in this state leave it running.
                if (trackEntry.animation.Name == atk)
                {
                    attacking = false;
                    if (!isPlayerInSeekZone)
                        SetState(ENEMY_STATE.Patrol);
                    else
                        SetState(ENEMY_STATE.FindPlayer);
                }
                break;
            case ENEMY_STATE.Skill:
                SetState(ENEMY_STATE.Patrol);
                break;
        }

    }

    protected override void FixedUpdate()
    {
        if (GamePlayController.Instance.gameState == GAME_STATE.playing)
        {
            if (!isStuned)
            {

                if (!isKnockBack)
                {

                    if (EnemyState == ENEMY_STATE.FindPlayer)
                    {

                        TrackAndAttack();
                    }
                    else
                    {
                        if (EnemyState == ENEMY_STATE.Patrol)
                        {
                            EnemyPatrol();
                        }
                        else
                        {
                            if (EnemyState == ENEMY_STATE.Idle)
                            {
                                EnemyIdle();
                            }
                        }
                        // This runs after the Patrol and Idle branches in the same step, and is
                        // the only place ChasePlayer is called.
                        if (EnemyState == ENEMY_STATE.AttackPlayer)
                            ChasePlayer();
                    }
                }
                else
                {
                    DoKnockBack();
                }
            }
        }
        else
        {
            // Outside play the Treant is forced to Idle every step; SetState ignores this once
            // already Idle or dead.
            SetState(ENEMY_STATE.Idle);
        }
    }

    public override void TrackAndAttack()
    {
        Face2FacePlayer();

        if (EnemyState != ENEMY_STATE.Skill)
        {
            // The attack timer only ticks while the skill timer is still running, so the skill
            // takes priority once its timer reaches zero.
            if (SkillCoolDown > 0)
            {

                SkillCoolDown -= Time.fixedDeltaTime;
                if (attackCoolDown > 0)
                {
                    attackCoolDown -= Time.fixedDeltaTime;
                    // With the hero standing still the strafe direction is the vector to the hero,
                    // otherwise the hero's velocity, each turned by a random whole-number angle
                    // from -90 to 89 degrees.
                    if (GamePlayController.Instance.CurrentHero.VectorVelocity == Vector3.zero)
                    {
                        if (recheckPlayerVelocity)
                        {
                            velocityDirection = RotateVector(
                                                             (GamePlayController.Instance.CurrentHero.gameObject.transform.position - gameObject.transform.position),
                                Random.Range(-90, 90));
                            // The DOTween delayed call re-enables picking a new direction after 1
                            // to 2 seconds, so the Treant holds one heading between picks.
                            recheckPlayerVelocity = false;
                            DOVirtual.DelayedCall(Random.Range(1f, 2f), () => recheckPlayerVelocity = true);
                        }
                    }
                    else
                    {
                        if (recheckPlayerVelocity)
                        {
                            velocityDirection = RotateVector(GamePlayController.Instance.CurrentHero.VectorVelocity,
                                Random.Range(-90, 90));
                            recheckPlayerVelocity = false;
                            DOVirtual.DelayedCall(Random.Range(1f, 2f), () => recheckPlayerVelocity = true);
                        }
                    }
                }
                else
                {
                    attackCoolDown = attackCoolDownDefault;

                    AttackPlayer();
                }
                velocityDirection.Normalize();
                // Step length is maxSpeed times the fixed timestep along the normalized direction,
                // e.g. maxSpeed 2 at 0.02 s moves 0.04 units.
                posPatrol.x = transform.position.x + (velocityDirection.x * Time.fixedDeltaTime * maxSpeed);
                posPatrol.y = transform.position.y + (velocityDirection.y * Time.fixedDeltaTime * maxSpeed);
                posPatrol.z = 0;
                transform.position = Vector3.MoveTowards(transform.position, posPatrol, Time.fixedDeltaTime * maxSpeed);
            }
            else
            {
                // With the default of 9 the skill fires about every 9 seconds of tracking; both
                // timers pause while in Skill, since TrackAndAttack only runs in FindPlayer.
                SkillCoolDown = SkillCoolDownDefault;
                SkillPlayer();
            }
        }
    }

    private void SkillPlayer()
    {
        SetState(ENEMY_STATE.Skill);
    }
    public override void SetState(ENEMY_STATE state)
    {
        if (EnemyState != ENEMY_STATE.Die)
        {
            if (state != EnemyState)
            {
                switch (state)
                {
                    case ENEMY_STATE.Idle:
                        OnPlayAnimation(idle, true, true);
                        break;
                    case ENEMY_STATE.Patrol:
                        OnPlayAnimation(run, true, true);
                        break;
                    case ENEMY_STATE.FindPlayer:
                        // Returning early leaves EnemyState as Skill, so a request to chase cannot
                        // cut the skill animation short.
                        if (EnemyState == ENEMY_STATE.Skill)
                            return;
                        OnPlayAnimation(run, true, true);
                        break;
                    case ENEMY_STATE.AttackPlayer:
                        // No animation is played here; ChasePlayer starts atk once the hero is
                        // within reach.
                        attacking = false;
                        break;
                    case ENEMY_STATE.Hurt:
                        OnPlayAnimation(hurt, false, true);
                        break;
                    case ENEMY_STATE.Income:
                        OnPlayAnimation(income, false, true);
                        break;
                    case ENEMY_STATE.Die:
                        OnPlayAnimation(die, false, true);
                        break;
                    case ENEMY_STATE.Skill:
                        OnPlayAnimation(skill, false, true);
                        break;
                }
                EnemyState = state;
            }
        }
    }
    private void ChasePlayer()
    {
        Vector3 direction = GamePlayController.Instance.CurrentHero.transform.position - transform.position;
        if (!attacking)
        {
            // Within 0.8 units the chase stops and the attack animation starts once; attacking
            // prevents replaying it every step.
            if (direction.magnitude > 0.8f)
            {
                direction.Normalize();
                // Chasing moves at 1.5 times maxSpeed; Time.deltaTime returns the fixed timestep
                // here because this runs from FixedUpdate.
                posPatrol.x = transform.position.x + (direction.x * Time.deltaTime * maxSpeed * 1.5f);
                posPatrol.y = transform.position.y + (direction.y * Time.deltaTime * maxSpeed * 1.5f);
                posPatrol.z = 0;
                transform.position = Vector3.MoveTowards(transform.position, posPatrol, Time.deltaTime * maxSpeed * 1.5f);
            }
            else
            {
                attacking = true;
                OnPlayAnimation(atk, false, true);
            }
        }
        // The angle is measured in local space and offset by 90 to aim the local up axis at the
        // hero, capped at 25 degrees per step: a hero straight to the local right gives -90 but
        // turns only -25 now.
        direction = transform.InverseTransformDirection(direction);
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        var angleAxis = Quaternion.Euler(0, 0, angle - 90);
        angleAxis = Quaternion.RotateTowards(Quaternion.identity, angleAxis, 25);
        transform.rotation = angleAxis * transform.rotation;
    }


    public void OnStopAttackPlayer()
    {
        rigidbodyPresent.velocity = Vector2.zero;
        Sword.gameObject.SetActive(false);
    }

    public override void AttackPlayer()
    {
        Sword.gameObject.SetActive(true);
        base.AttackPlayer();
    }

    public override void EnemyHurt()
    {
        SetState(ENEMY_STATE.Hurt);
    }
}
