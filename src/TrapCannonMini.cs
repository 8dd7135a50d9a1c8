/*
 * Single-direction cannon trap: trapCannonMini selects which attack animation repeats and where
 * its bullets fly. Awake starts the attack and pauses the skeleton until the object becomes
 * visible. Each completed animation schedules the same attack again after DelayTime seconds. Each
 * "onatk" event plays a cannon sound and spawns one pooled bullet at bone7, but only while the
 * component is enabled.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

public class TrapCannonMini : MonoBehaviour {
    SkeletonAnimation trapCannonBone;

    #region Const Name
    const string botAtk = "bot_atk";
    const string botIdle = "bot_idle";
    const string leftAtk = "left_atk";
    const string leftIdle = "left_idle";
    const string rightAtk = "right_atk";
    const string rightIdle = "right_idle";
    const string upAtk = "up_atk";
    const string upIdle = "up_idle";
    #endregion

    public GameObject bullet;
    GameObject go;
    /// <summary>
    /// Direction set on the instance; Awake, OnComplete and HandleEvent all read it.
    /// </summary>
    public TRAPCANNONMINI trapCannonMini;
    Quaternion bulletQuaternion;
    /// <summary>
    /// Muzzle bone fetched once in Awake; all four directions fire from it.
    /// </summary>
    Bone shootBone;
    /// <summary>
    /// Seconds between the end of one attack pass and the start of the next.
    /// </summary>
    public float DelayTime = 2f;
    private void Awake()
    {
        trapCannonBone = gameObject.GetComponent<SkeletonAnimation>();
        // shootBone is cached here; bone7 must exist in the skeleton, since HandleEvent reads it
        // without a check.
        shootBone = OnGetBoneByName("bone7");
        trapCannonBone.state.Event += HandleEvent;
        trapCannonBone.state.Complete += OnComplete;
        switch (trapCannonMini)
        {
            case TRAPCANNONMINI.BotAtk:
                trapCannonBone.state.SetAnimation(0, botAtk, false);
                break;
            case TRAPCANNONMINI.LeftAtk:
                trapCannonBone.state.SetAnimation(0, leftAtk, false);
                break;
            case TRAPCANNONMINI.RightAtk:
                trapCannonBone.state.SetAnimation(0, rightAtk, false);
                break;
            case TRAPCANNONMINI.UpAtk:
                trapCannonBone.state.SetAnimation(0, upAtk, false);
                break;
            default:
                break;
        }
        // The skeleton and component start disabled, so nothing fires until OnBecameVisible.
        trapCannonBone.enabled = false;
        enabled = false;
        GetComponent<Collider2D>().enabled = true;
    }

    
    /// <summary>
    /// Runs for each finished pass and re-queues the same attack after DelayTime; the false lets
    /// the delay follow scaled time. The callback runs whether or not the component is enabled.
    /// </summary>
    void OnComplete(TrackEntry trackEntry)
    {
        DOVirtual.DelayedCall(DelayTime, delegate
        {
            switch (trapCannonMini)
            {
                case TRAPCANNONMINI.BotAtk:
                    trapCannonBone.state.SetAnimation(0, botAtk, false);
                    break;
                case TRAPCANNONMINI.LeftAtk:
                    trapCannonBone.state.SetAnimation(0, leftAtk, false);
                    break;
                case TRAPCANNONMINI.RightAtk:
                    trapCannonBone.state.SetAnimation(0, rightAtk, false);
                    break;
                case TRAPCANNONMINI.UpAtk:
                    trapCannonBone.state.SetAnimation(0, upAtk, false);
                    break;
                default:
                    break;
            }

        }, false);
    }
    void HandleEvent(TrackEntry trackEntry, Spine.Event eventShoot)
    {
        switch (eventShoot.Data.Name.ToString())
        {
            case "onatk":
                // Shots are dropped while the component is disabled, as it is from Awake until
                // visible and again once off screen.
                if (enabled)
                {
                    // The sound plays once per event, before the direction switch, so an unlisted
                    // direction still plays the sound but spawns nothing.
                    SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_canon"),false);
                    switch (trapCannonMini)
                    {
                        case TRAPCANNONMINI.UpAtk:
                            // Bone coordinates are in skeleton space and TransformPoint maps them
                            // to world space. Up keeps the bullet's current rotation, while the
                            // other directions subtract 90, 180 or 270 from bulletQuaternion's z.
                            go = SmartPool.Instance.Spawn(bullet, transform.TransformPoint(shootBone.WorldX, shootBone.WorldY, 0), bullet.gameObject.transform.rotation);
                            go.GetComponent<Bullet>().SetupBullet(DataManager.Instance.dataEnemyDefault.BulletTrapCanonDamage, 5, DataManager.Instance.dataEnemyDefault.BulletTrapCanonVelocity, false);
                            break;
                        case TRAPCANNONMINI.RightAtk:
                            go = SmartPool.Instance.Spawn(bullet, transform.TransformPoint(shootBone.WorldX, shootBone.WorldY, 0), Quaternion.Euler(0, 0, bulletQuaternion.eulerAngles.z - 90));
                            go.GetComponent<Bullet>().SetupBullet(DataManager.Instance.dataEnemyDefault.BulletTrapCanonDamage, 5, DataManager.Instance.dataEnemyDefault.BulletTrapCanonVelocity, false);
                            break;
                        case TRAPCANNONMINI.BotAtk:
                            go = SmartPool.Instance.Spawn(bullet, transform.TransformPoint(shootBone.WorldX, shootBone.WorldY, 0), Quaternion.Euler(0, 0, bulletQuaternion.eulerAngles.z - 180));
                            go.GetComponent<Bullet>().SetupBullet(DataManager.Instance.dataEnemyDefault.BulletTrapCanonDamage, 5, DataManager.Instance.dataEnemyDefault.BulletTrapCanonVelocity, false);
                            break;
                        case TRAPCANNONMINI.LeftAtk:
                            go = SmartPool.Instance.Spawn(bullet, transform.TransformPoint(shootBone.WorldX, shootBone.WorldY, 0), Quaternion.Euler(0, 0, bulletQuaternion.eulerAngles.z - 270));
                            go.GetComponent<Bullet>().SetupBullet(DataManager.Instance.dataEnemyDefault.BulletTrapCanonDamage, 5, DataManager.Instance.dataEnemyDefault.BulletTrapCanonVelocity, false);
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

    public Bone OnGetBoneByName(string name)
    {
        return trapCannonBone.Skeleton.FindBone(name);
    }

    /// <summary>
    /// Pausing the skeleton stops its updates, so no events or completions arrive while off screen.
    /// </summary>
    void OnBecameInvisible()
    {
        enabled = false;
        trapCannonBone.enabled = false;
    }

    /// <summary>
    /// Only resumes; the attack already queued in Awake or OnComplete continues from where it
    /// stopped.
    /// </summary>
    void OnBecameVisible()
    {
        enabled = true;
        trapCannonBone.enabled = true;
    }
}
