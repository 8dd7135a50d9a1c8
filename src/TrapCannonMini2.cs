/*
 * Two-barrel cannon trap that fires opposite pairs, vertically or horizontally as set by
 * trapCannonMini2. Awake starts the attack animation and pauses the skeleton until the object is
 * visible; becoming visible restarts it. After each completed pass, a 2-second delay re-queues the
 * attack if the component is still enabled. Each "onatk" event fires one bullet from each of two
 * bones through ShootBullet.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

public class TrapCannonMini2 : MonoBehaviour {
    public TRAPCANNONMINI2 trapCannonMini2;
    SkeletonAnimation trapCannonBone;
    public GameObject bullet;
    const string horAtk = "hor_atk";
    const string verAtk = "ver_atk";
    /// <summary>
    /// bone26 and bone7 are cached in Awake; VerAtk aims them at 0 and 180 degrees, HorAtk at 90
    /// and 270.
    /// </summary>
    Bone boneUp;
    Bone bonedown;
    private void Awake()
    {
        trapCannonBone = gameObject.GetComponent<SkeletonAnimation>();
        boneUp = OnGetBoneByName("bone26");
        bonedown = OnGetBoneByName("bone7");
        trapCannonBone.state.Event += HandleEvent;
        trapCannonBone.state.Complete += OnComplete;
        switch (trapCannonMini2)
        {
            case TRAPCANNONMINI2.HorAtk:
                trapCannonBone.state.SetAnimation(0, horAtk, false);
                trapCannonMini2 = TRAPCANNONMINI2.HorAtk;
                break;
            case TRAPCANNONMINI2.VerAtk:
                trapCannonMini2 = TRAPCANNONMINI2.VerAtk;
                trapCannonBone.state.SetAnimation(0, verAtk, false);
                break;
            default:
                break;
        }
        // Paused from the start, so no shots fire until OnBecameVisible.
        trapCannonBone.enabled = false;
        enabled = false;
        GetComponent<Collider2D>().enabled = true;
    }

    void OnComplete(TrackEntry trackEntry)
    {
        
        // A fixed 2-second gap in scaled time. The enabled check inside means a cannon that left
        // view during the wait does not re-queue; OnBecameVisible restarts it instead.
        DOVirtual.DelayedCall(2f, delegate
        {
            if (enabled == true)
            {
                switch (trapCannonMini2)
                {
                    case TRAPCANNONMINI2.HorAtk:
                        trapCannonBone.state.SetAnimation(0, horAtk, false);
                        trapCannonMini2 = TRAPCANNONMINI2.HorAtk;
                        break;
                    case TRAPCANNONMINI2.VerAtk:
                        trapCannonMini2 = TRAPCANNONMINI2.VerAtk;
                        trapCannonBone.state.SetAnimation(0, verAtk, false);
                        break;
                    default:
                        break;
                }
            }

        }, false);
    }

    void HandleEvent(TrackEntry trackEntry, Spine.Event eventShoot)
    {
        switch (eventShoot.Data.Name.ToString())
        {
            case "onatk":
                // Events that reach a disabled component spawn nothing.
                if (enabled == true)
                {              
                    switch (trapCannonMini2)
                    {
                        case TRAPCANNONMINI2.VerAtk:
                            ShootBullet(boneUp, 0);
                            ShootBullet(bonedown, 180);
                            break;
                        case TRAPCANNONMINI2.HorAtk:
                            // The horizontal pair uses the vertical angles plus 90 degrees.
                            ShootBullet(boneUp, 90);
                            ShootBullet(bonedown, 270);
                            break;
                        default:
                            break;
                    } 
                }
                break;

            default:
                break;
        }
    }

    #region Public Class Function
    public Bone OnGetBoneByName(string name)
    {
        return trapCannonBone.Skeleton.FindBone(name);
    }

    /// <summary>
    /// Spawns one pooled bullet at the bone's skeleton-space position mapped to world space, with
    /// an absolute z rotation of alpha; the bullet's own rotation is not used. Each call plays its
    /// own sound, so a pair plays the sound twice.
    /// </summary>
    void ShootBullet(Bone bone, float alpha)
    {
        SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_canon"), false);
        GameObject go = SmartPool.Instance.Spawn(bullet, transform.TransformPoint(bone.WorldX, bone.WorldY, 0), Quaternion.Euler(0, 0, alpha));
        go.GetComponent<Bullet>().SetupBullet(DataManager.Instance.dataEnemyDefault.BulletTrapCanonDamage, 5, DataManager.Instance.dataEnemyDefault.BulletTrapCanonVelocity, false);
    }

    void OnBecameInvisible()
    {
        enabled = false;
        trapCannonBone.enabled = false;
    }

    /// <summary>
    /// Restarts the attack from the beginning on track 0, replacing whatever was paused, so the
    /// first volley follows the animation's own "onatk" timing.
    /// </summary>
    void OnBecameVisible()
    {
        enabled = true;
        trapCannonBone.enabled = true;
        switch (trapCannonMini2)
        {
            case TRAPCANNONMINI2.HorAtk:
                trapCannonBone.state.SetAnimation(0, horAtk, false);
                trapCannonMini2 = TRAPCANNONMINI2.HorAtk;
                break;
            case TRAPCANNONMINI2.VerAtk:
                trapCannonMini2 = TRAPCANNONMINI2.VerAtk;
                trapCannonBone.state.SetAnimation(0, verAtk, false);
                break;
            default:
                break;
        }
    }
    #endregion
}
