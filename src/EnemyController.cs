/*
 * Base of every creep. A camp (or a boss's summon) spawns the creep from the pool and calls
 * GetDataEnemy, which reads the type's stats for the level and starts it: it comes in, then
 * patrols around the place it came in at. When the hero enters its seek zone it moves around the
 * hero and attacks on its cooldown; the creeps' Spine events do the shooting or swinging. A hit
 * floats the lost HP up, shows the HP bar, pushes the creep back and hurts it, after which it goes
 * for the hero. At 0 HP it plays its death; when that ends (EnemyDie) it leaves a soul with its
 * exp, may drop an item, tells its camp and goes back to the pool.
 * The creeps override the Spine handlers, the state changes and the sounds; the base runs the
 * movement of the ranged creeps and the shared parts of the melee ones.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

public class EnemyController : MonoBehaviour, IDamage, IShowHP
{
    protected const string idle = "idle";
    protected const string run = "run";
    protected const string hurt = "hurt";
    protected const string income = "income";
    protected const string die = "die";
    protected const string atk = "atk";
    protected const string skill = "skill";

    public bool isMiniBoss;
    /// <summary>Radius around the place it came in at that the creep patrols in.</summary>
    public float MoveRadius = 3f;
    public EnemyHpBar ehb;

    public ENEMY_STATE EnemyState { get; protected set; }
    protected Enemy_TYPE enemyType;

    protected SkeletonAnimation skeletonAnimation;
    protected Rigidbody2D rigidbodyPresent;

    protected float hp;
    protected float maxHp;
    protected float damage;
    protected float maxSpeed;
    protected float bulletSpeed;
    protected float attackCoolDown;
    protected float attackCoolDownDefault;
    protected float trackTime;
    protected int exp;

    protected bool isPlayerInSeekZone;
    protected bool isStuned;
    protected bool isKnockBack;
    protected bool recheckPlayerVelocity = true;

    protected Vector3 posPatrol;
    protected Vector2 velocityDirection;

    /// <summary>The camp that spawned this creep; told when it dies.</summary>
    [System.NonSerialized] public EnemyCamp enemyCamp;

    private float speedDefault;
    private Vector3 startPos;
    private float patrolTime;
    private float randomIdleTime;
    private float countKnockBack;
    private Vector3 knockBackDirection;
    private int moveRaycastLayer;

    protected virtual void Awake()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        rigidbodyPresent = GetComponent<Rigidbody2D>();
        skeletonAnimation.state.Complete += State_Complete;
        skeletonAnimation.state.Event += HandleEvent;
        moveRaycastLayer = 1 << LayerMask.NameToLayer("Waters") | 1 << LayerMask.NameToLayer("Abyss") | 1 << LayerMask.NameToLayer("Bridge")
                           | 1 << LayerMask.NameToLayer("Tree") | 1 << LayerMask.NameToLayer("Stone") | 1 << LayerMask.NameToLayer("Trap");
        gameObject.layer = LayerMask.NameToLayer("Enemy");
        gameObject.tag = "Enemy";
    }

    /// <summary>A creep taken again from the pool starts from a clean state.</summary>
    protected virtual void OnEnable()
    {
        isStuned = false;
        isKnockBack = false;
        isPlayerInSeekZone = false;
        skeletonAnimation.timeScale = 1f;
    }

    #region data

    /// <summary>Reads the type's stats at the level from the enemy data, then starts the creep.</summary>
    public void GetDataEnemy(Enemy_TYPE type, int level)
    {
        EnemyParameter parameter = DataManager.Instance.GetDataEnmey(type, level);
        hp = parameter.hp;
        maxHp = parameter.hp;
        damage = parameter.damage;
        maxSpeed = parameter.maxSpeed;
        speedDefault = parameter.maxSpeed;
        bulletSpeed = parameter.bulletSpeed;
        attackCoolDownDefault = parameter.attackCoolDown;
        attackCoolDown = attackCoolDownDefault / 2;
        exp = parameter.exp;
        GetComponentInChildren<SeekzoneEnemy>().SetDistanceSeekZone(parameter.seekRange);
        StartEnemy();
    }

    /// <summary>Comes in where it stands; the melee creeps then read their sword's damage.</summary>
    public virtual void StartEnemy()
    {
        EnemyState = ENEMY_STATE.Idle;
        startPos = transform.position;
        patrolTime = 0;
        SetState(ENEMY_STATE.Income);
    }

    public float ReturnDame()
    {
        return damage;
    }

    public float OnGetPercentHp()
    {
        return hp / maxHp;
    }

    #endregion

    #region state and animation

    public virtual void SetState(ENEMY_STATE state)
    {
        if (EnemyState == ENEMY_STATE.Die || state == EnemyState)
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
            case ENEMY_STATE.FindPlayer:
                OnPlayAnimation(run, true);
                break;
            case ENEMY_STATE.AttackPlayer:
                OnPlayAnimation(atk, false);
                break;
            case ENEMY_STATE.Hurt:
                OnPlayAnimation(hurt, false);
                break;
            case ENEMY_STATE.Income:
                OnPlayAnimation(income, false);
                break;
            case ENEMY_STATE.Die:
                OnPlayAnimation(die, false);
                break;
            case ENEMY_STATE.Skill:
                OnPlayAnimation(skill, false);
                break;
        }
    }

    public void OnPlayAnimation(string anim, bool loop, bool resetAnimation = true)
    {
        if (resetAnimation)
        {
            skeletonAnimation.Skeleton.SetToSetupPose();
            skeletonAnimation.AnimationState.ClearTracks();
        }
        skeletonAnimation.AnimationState.SetAnimation(0, anim, loop);
    }

    public Bone OnGetBoneByName(string name)
    {
        return skeletonAnimation.Skeleton.FindBone(name);
    }

    public virtual void State_Complete(TrackEntry trackEntry)
    {
    }

    public virtual void HandleEvent(TrackEntry trackEntry, Spine.Event e)
    {
    }

    public virtual void PlaySoundOnHit()
    {
    }

    public virtual void PlaySoundOnDie()
    {
    }

    #endregion

    #region seek zone

    public void OnPlayerInSeekZone()
    {
        isPlayerInSeekZone = true;
        if (EnemyState == ENEMY_STATE.Patrol || EnemyState == ENEMY_STATE.Idle)
        {
            SetState(ENEMY_STATE.FindPlayer);
        }
    }

    public void OnPlayerOutSeekZone()
    {
        isPlayerInSeekZone = false;
        if (EnemyState == ENEMY_STATE.FindPlayer)
        {
            SetState(ENEMY_STATE.Patrol);
        }
    }

    #endregion

    #region movement

    protected virtual void FixedUpdate()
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
                    break;
                case ENEMY_STATE.Patrol:
                    EnemyPatrol();
                    break;
                case ENEMY_STATE.Idle:
                    EnemyIdle();
                    break;
            }
        }
    }

    /// <summary>Moves around the hero, facing it, and attacks each time the cooldown runs out.</summary>
    public virtual void TrackAndAttack()
    {
        Face2FacePlayer();
        if (attackCoolDown > 0)
        {
            attackCoolDown -= Time.fixedDeltaTime;
            if (recheckPlayerVelocity)
            {
                HeroController hero = GamePlayController.Instance.CurrentHero;
                Vector2 around = hero.VectorVelocity == Vector3.zero ? (Vector2)(hero.transform.position - transform.position) : (Vector2)hero.VectorVelocity;
                velocityDirection = RotateVector(around, Random.Range(-90, 90));
                recheckPlayerVelocity = false;
                DOVirtual.DelayedCall(Random.Range(1f, 2f), () => recheckPlayerVelocity = true);
            }
            velocityDirection.Normalize();
            posPatrol.x = transform.position.x + velocityDirection.x * Time.fixedDeltaTime * maxSpeed;
            posPatrol.y = transform.position.y + velocityDirection.y * Time.fixedDeltaTime * maxSpeed;
            posPatrol.z = 0;
            transform.position = Vector3.MoveTowards(transform.position, posPatrol, Time.fixedDeltaTime * maxSpeed);
        }
        else
        {
            attackCoolDown = attackCoolDownDefault;
            AttackPlayer();
        }
    }

    public virtual void AttackPlayer()
    {
        SetState(ENEMY_STATE.AttackPlayer);
    }

    /// <summary>
    /// Walks one way for a few seconds, turning away from water, abysses, bridges, trees, stones
    /// and traps ahead and back towards where it came in when it strays too far, then stands a
    /// moment (EnemyIdle) and walks another way.
    /// </summary>
    protected void EnemyPatrol()
    {
        if (patrolTime <= 0)
        {
            patrolTime = Random.Range(3f, 6f);
            velocityDirection = RotateVector(Vector2.up, Random.Range(0f, 360f));
        }
        if (Physics2D.Raycast(transform.position, velocityDirection, 1f, moveRaycastLayer))
        {
            velocityDirection = RotateVector(velocityDirection, Random.Range(90f, 270f));
        }
        if (Vector3.Distance(transform.position, startPos) > MoveRadius)
        {
            velocityDirection = startPos - transform.position;
        }
        velocityDirection.Normalize();
        posPatrol.x = transform.position.x + velocityDirection.x * Time.fixedDeltaTime * maxSpeed;
        posPatrol.y = transform.position.y + velocityDirection.y * Time.fixedDeltaTime * maxSpeed;
        posPatrol.z = 0;
        transform.position = Vector3.MoveTowards(transform.position, posPatrol, Time.fixedDeltaTime * maxSpeed);
        Rotation(velocityDirection);
        patrolTime -= Time.fixedDeltaTime;
        if (patrolTime <= 0)
        {
            randomIdleTime = Random.Range(1f, 2f);
            SetState(ENEMY_STATE.Idle);
        }
    }

    protected void EnemyIdle()
    {
        if (randomIdleTime > 0)
        {
            randomIdleTime -= Time.fixedDeltaTime;
        }
        else
        {
            SetState(ENEMY_STATE.Patrol);
        }
    }

    public void Face2FacePlayer()
    {
        Rotation(GamePlayController.Instance.CurrentHero.transform.position - transform.position);
    }

    /// <summary>Turns the creep's up side towards the direction, at most 25 degrees a step.</summary>
    private void Rotation(Vector3 direction)
    {
        direction = transform.InverseTransformDirection(direction);
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        Quaternion targetRotation = Quaternion.Euler(0, 0, angle - 90);
        targetRotation = Quaternion.RotateTowards(Quaternion.identity, targetRotation, 25);
        transform.rotation = targetRotation * transform.rotation;
    }

    public Vector2 RotateVector(Vector2 v, float angle)
    {
        float radian = angle * Mathf.Deg2Rad;
        float x = v.x * Mathf.Cos(radian) - v.y * Mathf.Sin(radian);
        float y = v.x * Mathf.Sin(radian) + v.y * Mathf.Cos(radian);
        return new Vector2(x, y);
    }

    protected void DoKnockBack()
    {
        transform.position = Vector3.MoveTowards(transform.position, transform.position + knockBackDirection, Time.fixedDeltaTime * speedDefault * 2);
        countKnockBack -= Time.fixedDeltaTime;
        if (countKnockBack <= 0)
        {
            isKnockBack = false;
        }
    }

    #endregion

    #region damage

    /// <summary>
    /// Takes the damage; a negative one heals (WarTroll's regeneration). Returns true when the
    /// hit landed and the creep lives on, so that the caller may hurt, stun or freeze it.
    /// </summary>
    public virtual bool Onhit(float lostHp, bool showLostHp = true)
    {
        if (EnemyState == ENEMY_STATE.Die)
        {
            return false;
        }
        this.hp -= lostHp;
        if (showLostHp)
        {
            GamePlayController.Instance.ShowLostHp(-lostHp, transform, Color.white);
        }
        if (this.hp <= 0)
        {
            this.hp = 0;
            SetState(ENEMY_STATE.Die);
            PlaySoundOnDie();
            return false;
        }
        if (lostHp > 0)
        {
            PlaySoundOnHit();
            ehb.OnShow();
            knockBackDirection = (transform.position - GamePlayController.Instance.CurrentHero.transform.position).normalized;
            countKnockBack = 0.1f;
            isKnockBack = true;
            EnemyHurt();
        }
        return true;
    }

    public bool OnhitCrit(float lostHp, bool showLostHp = true)
    {
        if (showLostHp && EnemyState != ENEMY_STATE.Die)
        {
            GamePlayController.Instance.ShowCritLostHp(lostHp, transform, Color.red);
        }
        return Onhit(lostHp, false);
    }

    public virtual void EnemyHurt()
    {
        SetState(ENEMY_STATE.Hurt);
    }

    public virtual void OnStuned(float time)
    {
        Freeze(GamePlayController.Instance.ShowEffectEnemyStun(transform.position, Quaternion.identity), time);
    }

    public void OnFrozened(float time)
    {
        Freeze(GamePlayController.Instance.ShowEffectEnemyStunFrozen(transform.position, Quaternion.identity), time);
    }

    /// <summary>Stops the creep and its animation for the time, under the effect shown as long.</summary>
    private void Freeze(GameObject effect, float time)
    {
        skeletonAnimation.timeScale = 0f;
        AutoDespawnAfterFinishAnimation effectAnimation = effect.GetComponent<AutoDespawnAfterFinishAnimation>();
        effectAnimation.delay = time;
        effectAnimation.PlayAnimation();
        isStuned = true;
        DOVirtual.DelayedCall(time, delegate
        {
            skeletonAnimation.timeScale = 1f;
            isStuned = false;
        });
    }

    /// <summary>Lowers the speed by the fraction until UnOnSlow.</summary>
    public void OnSlow(float decreaseSpeed)
    {
        maxSpeed = speedDefault * (1 - decreaseSpeed);
    }

    public void UnOnSlow(float decreaseSpeed)
    {
        maxSpeed = speedDefault;
    }

    public void OnSlow(float time, float decreaseSpeed)
    {
        OnSlow(decreaseSpeed);
        DOVirtual.DelayedCall(time, () => UnOnSlow(decreaseSpeed));
    }

    /// <summary>At the end of the death animation: soul, camp, drop, back to the pool.</summary>
    protected void EnemyDie()
    {
        GamePlayController.Instance.OnSpawnEnemySoul(transform.position, exp);
        if (enemyCamp != null)
        {
            EnemyCamp camp = enemyCamp;
            enemyCamp = null;
            camp.OnEnemyDie();
        }
        GamePlayController.Instance.OnSpawnIngameItem(isMiniBoss, transform.position);
        SmartPool.Instance.Despawn(gameObject);
    }

    #endregion
}
