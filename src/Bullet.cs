/*
 * Base pooled projectile. SetupBullet stores damage and lifetime, gives one push along
 * transform.up and starts DelayDestroy, which returns the object to SmartPool after TimeLive
 * seconds unless a hit calls Despawn first. Despawn spawns the explosion effect at the hit point
 * and returns the bullet to the pool. Awake, OnEnable and OnDisable reset the trail and particles
 * so a reused instance starts clean of its last flight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
public class Bullet : MonoBehaviour
{
    public GameObject ExplosionEffect;
    protected Rigidbody2D _bulletrb;
    protected float _bulletspeed = 50f;
    protected float Damage = 50f;
    protected float _timedestroy;
    protected float TimeLive;
    protected SpriteRenderer spriteRenderer;
    public float trailTime;
    public TrailRenderer trailRenderer;
    public ParticleSystem[] particleSystem;
    public bool ThroughEverything;
    protected bool isReflect;
    public void Awake()
    {
        trailRenderer = gameObject.GetComponentInChildren<TrailRenderer>();
        if (trailRenderer != null)
        {
            // The inspector trail time is saved here because OnDisable sets it to zero, and
            // OnEnable restores it.
            trailTime = trailRenderer.time;
        }
        _bulletrb = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        particleSystem = GetComponentsInChildren<ParticleSystem>();
    }
    public virtual void OnEnable()
    {
        if (trailRenderer != null)
        {
            trailRenderer.time = trailTime;
        }
        if(particleSystem.Length > 0)
        {
            foreach (ParticleSystem item in particleSystem)
            {
                item.Clear(true);
            }
        }
    }
    public void OnDisable()
    {
        _bulletrb.velocity = Vector2.zero;
        if (trailRenderer != null)
        {
            trailRenderer.Clear();
            trailRenderer.time = 0;
        }
        if(particleSystem.Length > 0)
        {
            foreach (ParticleSystem item in particleSystem)
            {
                item.Clear(true);
            }
        }
        // Stops a pending DelayDestroy so it cannot despawn this object after the pool hands it
        // out again.
        StopAllCoroutines();
    }
    public virtual void ExcuteDamage(Collider2D target)
    {
        EnemyController controller = target.gameObject.GetComponent<EnemyController>();
        BossController bossController = target.gameObject.GetComponent<BossController>();
        // A target carrying both controllers is hit by each of them.
        if (controller != null)
        {
            controller.Onhit(Damage, true);
        }
        if (bossController != null)
        {
            bossController.Onhit(Damage, true);
        }

        // With ThroughEverything set, the bullet keeps flying after a hit and is removed only by
        // DelayDestroy.
        if (!ThroughEverything)
        {
            _bulletrb.velocity = Vector2.zero;
            Despawn(target.transform.position);
        }


    }
    public virtual IEnumerator DelayDestroy()
    {

        yield return new WaitForSeconds(TimeLive);
        if (trailRenderer != null)
        {
            trailRenderer.Clear();
        }
        SmartPool.Instance.Despawn(gameObject);
    }
    public virtual void SetupBullet(float Damage, float TimeLive, float speed, bool ThroughEverything = false)
    {
        this.Damage = Damage;
        this.TimeLive = TimeLive;
        _bulletspeed = speed;
        // ForceMode2D.Force applied once acts as a single physics-step push, so the resulting
        // speed depends on the body's mass as well as on speed.
        _bulletrb.AddForce(transform.up * _bulletspeed, ForceMode2D.Force);
        StartCoroutine(DelayDestroy());
        isReflect = false;
        this.ThroughEverything = ThroughEverything;
    }

    public virtual void Despawn(Vector3 ExplosionEffectPosition)
    {
        if (trailRenderer != null)
        {
            trailRenderer.Clear();
        }
        StopAllCoroutines();
        SmartPool.Instance.Spawn(ExplosionEffect, ExplosionEffectPosition, Quaternion.identity);
        SmartPool.Instance.Despawn(gameObject);

    }
}
