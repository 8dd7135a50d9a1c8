/*
 * Controls a breakable explosive trap with a Spine skeleton. Idle loops, a hurt call plays the
 * hurt animation once, and the end of hurt triggers the break. Breaking plays a sound, spawns an
 * effect and an item drop, and disables the collider; the GameObject is destroyed when the break
 * animation completes. Once statePresent is Break, further ExplosionAniamtion calls are ignored,
 * so the break runs once. Visibility callbacks pause the skeleton and collider while off screen.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class TrapExplosion : MonoBehaviour, IExplosion
{
    SkeletonAnimation explosionBone;

    /// <summary>
    /// Explosion Animation
    /// </summary>
    const string idle = "idle";
    const string hurt = "hurt";
    const string Break = "break";

    BoxCollider2D box;

    EXPLOSION statePresent;

    private void Awake()
    {
        explosionBone = gameObject.GetComponent<SkeletonAnimation>();

        box = GetComponent<BoxCollider2D>();

        ExplosionAniamtion(EXPLOSION.Idle);

        explosionBone.state.Complete += SetStateBrack;
        MeshRenderer meshRenderer = explosionBone.gameObject.GetComponent<MeshRenderer>();
            // Lower y gives a higher order, so lower objects draw in front; y = 2 gives (10000 -
            // 2) * 100 = 999800.
            meshRenderer.sortingOrder = (int)((10000 - gameObject.transform.position.y) * 100);
    }

    public void ExplosionAniamtion(EXPLOSION explosion)
    {
        // Blocks a second break and any animation change once breaking has started.
        if (statePresent == EXPLOSION.Break) return;

        switch (explosion)
        {
            // Idle leaves statePresent unchanged, so completions of the idle loop do nothing in
            // SetStateBrack.
            case EXPLOSION.Idle:
                explosionBone.state.SetAnimation(0, idle, true);
                break;
            case EXPLOSION.Hurt:
                statePresent = EXPLOSION.Hurt;              
                explosionBone.state.SetAnimation(0, hurt, false);
                break;
            case EXPLOSION.Break:
                SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_explo"), false);
                SmartPool.Instance.Spawn(GamePlayController.Instance.WoodBoxExplosionEffect, transform.position, Quaternion.identity);
                box.enabled = false;
                explosionBone.state.SetAnimation(0, Break, false);
                statePresent = EXPLOSION.Break;

                GamePlayController.Instance.SpawnIngameItem(5, gameObject.transform.position);
                break;
        }
    }
    /// <summary>
    /// Explosion Event
    /// </summary>
    void SetStateBrack(TrackEntry trackEntry)
    {
        switch (statePresent)
        {
            case EXPLOSION.Hurt:
                ExplosionAniamtion(EXPLOSION.Break);
                break;
            case EXPLOSION.Break:
                Destroy(gameObject);
                break;

        }
    }
    void BreackExplosion(TrackEntry trackEntry)
    {
        box.isTrigger = true;
    }

    public void ForcedExplosion()
    {
        ExplosionAniamtion(EXPLOSION.Break);
    }

    /// <summary>
    /// Re-fetches the skeleton in case this runs before Awake has assigned it.
    /// </summary>
    void OnBecameInvisible()
    {
        this.enabled = false;
        if (explosionBone == null)
        {
            explosionBone = GetComponent<SkeletonAnimation>();
        }

        explosionBone.enabled = false;
        box.enabled = false;
    }
    void OnBecameVisible()
    {
        this.enabled = true;
        if (explosionBone == null)
        {
            explosionBone = GetComponent<SkeletonAnimation>();
        }

        explosionBone.enabled = true;
        // Keeps the collider off after a break so the remains cannot be hit again.
        box.enabled = statePresent != EXPLOSION.Break;
    }

}
