/*
 * Drives a pooled soul pickup that wanders in small random hops until a collider tagged "Player"
 * enters its trigger. It then homes in on the current hero with rising speed, and within 0.2 units
 * on both axes DoEnMoving credits exp, shows the amount, despawns the soul, spawns an explosion
 * parented to the hero and plays a sound. OnEnable resets speed and collider so a reused instance
 * starts fresh.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Enemy soul that drifts around and flies to the hero to grant experience.
/// </summary>
public class EnemySoul : MonoBehaviour
{

    protected Rigidbody2D _bulletrb;

    protected CircleCollider2D soulCollider;
    /// <summary>
    /// The current player.
    /// </summary>
    public Transform target;

    public GameObject Explosion;

    Vector3 pos;

    // Speed of bullet 
    protected float _bulletspeed = 3.0f;

    bool startMoving = false;

    public int exp;

    float timeCount;
    Vector3 randomPos;
    float RandomTime;
   
    public void Awake() {
        _bulletrb = GetComponent<Rigidbody2D>();
        soulCollider = GetComponent<CircleCollider2D>();
    }

    void OnEnable()
    {
        _bulletspeed = 3.0f;
        soulCollider.enabled = true;
        // A radius of 2 widens the trigger, so the player starts the homing from a distance rather
        // than on contact.
        soulCollider.radius = 2;
        this.StopAllCoroutines();  
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            startMoving = true;

            target = GamePlayController.Instance.CurrentHero.gameObject.transform;

            // Killing the wander tween stops DOMove from fighting the velocity that Update sets
            // while homing.
            transform.DOKill();
        }
    }

    void Update()
    {
        if (startMoving)
        {
            if (target == null)
            {
                target = GamePlayController.Instance.CurrentHero.gameObject.transform;
            }
            if (target == null)
            {
                DoEnMoving();
            }
            if(Mathf.Abs(target.position.x - transform.position.x) < 0.2f)
                if(Mathf.Abs(target.position.y - transform.position.y) < 0.2f)
                {
                    DoEnMoving();
                    return;
                }

               
            Vector2 direction = new Vector2(target.position.x - transform.position.x, target.position.y - transform.position.y);
            // Speed grows by 5 units per second of homing, so starting from 3 it is about 8 after
            // one second.
            _bulletspeed += Time.deltaTime * 5;
            _bulletrb.velocity = direction.normalized * _bulletspeed;
        }
        else
        {
            // Each hop lasts RandomTime (0.5 to 2 seconds), and the next hop is chosen only after
            // that much time has passed, so hops follow one another without overlapping.
            if(timeCount > RandomTime)
            {
                timeCount = 0;
                RandomTime = Random.Range(0.5f, 2f);

                randomPos = new Vector3(transform.position.x + Random.Range(-0.2f, 0.2f), transform.position.y + Random.Range(-0.2f, 0.2f), transform.position.z);

                transform.DOMove(randomPos, RandomTime);
            }
            else
            {
                timeCount += Time.deltaTime;
            }
        }
    }

    void DoEnMoving()
    {
        startMoving = false;
        GamePlayController.Instance.exp += exp; 

        GamePlayController.Instance.ShowTextExp(exp, target.transform);

        SmartPool.Instance.Despawn(gameObject);
        GameObject explosion = SmartPool.Instance.Spawn(Explosion, target.transform.position, Quaternion.identity);
        explosion.transform.parent = target.transform;

        SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_GetEnemySoul"), 1, false);
    }
}
