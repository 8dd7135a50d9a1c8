/*
 * Runs an explosive barrel as a small state machine: idle, hurt, then break. A Hurt request plays
 * the hurt animation, and when that animation completes, SetStateBrack moves the barrel to Break.
 * Break damages enemies and heroes within radius 2, knocks heroes back, sets off any IExplosion on
 * the Trap layer in range and spawns effects; the pooled explosion's completion then destroys the
 * barrel. A coroutine spawns an ambient effect every 5 to 7 seconds while the script is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using Spine;
using UnityEngine.Events;

public class Barrel : MonoBehaviour, IExplosion
{
    /// <summary>
    /// The barrel's own skeleton; its Complete event drives the hurt-to-break step.
    /// </summary>
    SkeletonAnimation explosionBone;
    const string idle = "idle";
    const string hurt = "hurt";
    const string Break = "break";
    CircleCollider2D cir;
    /// <summary>
    /// Current state; once it is Break, ExplosionAniamtion ignores every later request, so the
    /// blast runs at most once.
    /// </summary>
    BARREL statePresent;
    public GameObject EffectBarrel;
    public GameObject EffectExplosion;
    /// <summary>
    /// Integer seconds (5, 6 or 7) before the next ambient effect, drawn again each cycle.
    /// </summary>
    float RandomTime;
    // Use this for initialization
    void Awake()
    {
        explosionBone = GetComponent<SkeletonAnimation>();
        cir = GetComponent<CircleCollider2D> ();
        // Idle loops, so its completions also reach SetStateBrack, where the Idle case does
        // nothing.
        ExplosionAniamtion(BARREL.Idle);
        explosionBone.state.Complete += SetStateBrack;
        var meshRenderer = explosionBone.gameObject.GetComponent<MeshRenderer>();
        // Lower barrels draw in front: the order drops by 100 for each world unit of height.
        meshRenderer.sortingOrder = (int)((10000 - gameObject.transform.position.y) * 100);
        StartCoroutine(ShowEffectBarrel());
        // Starts disabled; the ambient coroutine keeps running, and OnBecameVisible enables the
        // script once a camera sees it.
        this.enabled = false;
    }


    /// <summary>
    /// Switches to the requested state and plays its animation; Break also applies the blast.
    /// </summary>
    public void ExplosionAniamtion(BARREL explosion)
    {
        if (statePresent != BARREL.Break)
        {
            switch (explosion)
            {
                case BARREL.Idle:
                    statePresent = BARREL.Idle;
                    explosionBone.state.SetAnimation(0, idle, true);
                    break;
                case BARREL.Hurt:
                    statePresent = BARREL.Hurt;
                    explosionBone.state.SetAnimation(0, hurt, false);
                    break;
                case BARREL.Break:
                    SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_barrell"), false);
                    // Set before the overlap queries, so a chained explosion that reaches this
                    // barrel again stops at the Break guard instead of recursing.
                    statePresent = BARREL.Break;
                    // A trigger collider no longer blocks movement, so the broken barrel stops
                    // acting as an obstacle.
                    cir.isTrigger = true;
                    // The layer mask is one bit shifted to the Enemy layer's index, so only that
                    // layer is queried.
                    Collider2D[] colliderEnemy = Physics2D.OverlapCircleAll(transform.position, 2, 1 << LayerMask.NameToLayer("Enemy"));
                    if (colliderEnemy.Length > 0)
                    {
                        foreach (Collider2D collider in colliderEnemy)
                        {
                            EnemyController enemy = collider.GetComponent<EnemyController>();
                            if (enemy != null)
                            {
                                // Enemies play their hurt reaction only when Onhit returns true.
                                if (enemy.Onhit(DataManager.Instance.dataEnemyDefault.BulletTrapExplosionDamage, true))
                                {
                                    enemy.EnemyHurt();
                                }
                            }
                        }
                    }
                    Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, 2, 1 << LayerMask.NameToLayer("Player"));
                    if (colliders.Length > 0)
                    {
                        foreach (Collider2D collider in colliders)
                        {
                            HeroController hero = collider.GetComponent<HeroController>();
                            if (hero != null)
                            {
                                hero.OnHit(DataManager.Instance.dataEnemyDefault.BulletTrapExplosionDamage, false);
                                // The negated unit vector points from the hero toward the barrel,
                                // e.g. hero at (3,0) and barrel at (0,0) pass (-1,0) to
                                // OnKnockBack.
                                Vector3 direction = hero.gameObject.transform.position - gameObject.transform.position;
                                direction.Normalize();
                                hero.OnKnockBack(-direction);
                            }
                        }
                    }

                    // Chain reaction: each IExplosion on the Trap layer within radius 2 is forced
                    // to explode.
                    Collider2D[] trapTriggers = Physics2D.OverlapCircleAll(transform.position, 2, 1 << LayerMask.NameToLayer("Trap"));
                    if (trapTriggers.Length > 0)
                    {
                        foreach (Collider2D trapTrigger in trapTriggers)
                        {
                            IExplosion explosive = trapTrigger.GetComponent<IExplosion>();
                            if (explosive != null)
                            {
                                explosive.ForcedExplosion();
                            }
                        }
                    }
                    var explosion_effect = SmartPool.Instance.Spawn(GamePlayController.Instance.ExplosionEffect, gameObject.transform.position, Quaternion.identity);
                    var skeletonEx = explosion_effect.GetComponent<SkeletonAnimation>();
                    // The barrel is destroyed when the pooled explosion animation ends, not when
                    // its own break animation ends.
                    skeletonEx.state.SetAnimation(0, "explosion", false).Complete += StateExplosive;
                    explosionBone.state.SetAnimation(0, Break, false);
                    SmartPool.Instance.Spawn(EffectExplosion, gameObject.transform.position, Quaternion.identity); 
                    break;
            }
        }
    }

    /// <summary>
    /// Restarts itself after each wait, so it keeps cycling until the object is destroyed or
    /// deactivated; the effect spawns only while the script is enabled.
    /// </summary>
    IEnumerator ShowEffectBarrel()
    {
        if (enabled)
        {
            SmartPool.Instance.Spawn(EffectBarrel, this.gameObject.transform.position, Quaternion.identity);
        }
        RandomTime = UnityEngine.Random.Range(5, 8);
        yield return new WaitForSeconds(RandomTime);
        StartCoroutine(ShowEffectBarrel());      
    }

    void StateExplosive(TrackEntry trackEntry)
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Complete handler for the barrel's track: a finished hurt animation triggers the break, and a
    /// finished break animation leaves a 0.4 radius trigger.
    /// </summary>
    void SetStateBrack(TrackEntry trackEntry)
    {
        switch (statePresent)
        {
            case BARREL.Idle:
                break;
            case BARREL.Hurt:
                ExplosionAniamtion(BARREL.Break);
                // Applies once the break has started; replaced by 0.4 when the break animation
                // completes.
                cir.radius = 1f;
                break;
            case BARREL.Break:
                cir.isTrigger = true;
                cir.radius = 0.4f;
                break;
        }

    }

    /// <summary>
    /// Entry point other explosions use to set this barrel off.
    /// </summary>
    public void ForcedExplosion()
    {
        ExplosionAniamtion(BARREL.Break);
    }

    /// <summary>
    /// While off screen the script, skeleton and collider are off; the ambient coroutine still runs
    /// but skips spawning.
    /// </summary>
    private void OnBecameInvisible()
    {
        this.enabled = false;
        explosionBone.enabled = false;
        cir.enabled = false;
    }

    private void OnBecameVisible()
    {
        this.enabled = true;
        explosionBone.enabled = true;
        cir.enabled = true;
    }
}
