/*
 * Drives a four-way cannon trap whose firing is paced entirely by its Spine animations. Awake
 * queues the first pattern and then pauses the skeleton; becoming visible resumes it, and leaving
 * view pauses it again. Each time an attack animation completes, ShootComplete advances a fixed
 * chain of states or, at the end of the chain, SetShootRandom picks a new pattern through Attack
 * and SetState. Bullets are not timed by code: each "onatk" event in the current animation spawns
 * pooled bullets at named bones, aimed by offsets from the bullet's rotation.
 */
using System;
using Spine.Unity;
using Spine;
using DG.Tweening;
using UnityEngine;

public class TrapCannon : MonoBehaviour {

    #region Init Variables
    SkeletonAnimation trapCannonBone;
    /// <summary>
    /// Muzzle bones indexed by direction as the shots use them: 0 top, 1 right, 2 bottom, 3 left.
    /// Each name must exist in the skeleton; only the AtkAll loop tolerates a missing one.
    /// </summary>
    string[] boneName = { "bone42", "bone61", "bone7", "bone23" };


    #region Const Variables
    const string attack = "animation";
    const float timeCallDelay = 2f;
    const float timeShootDelay = 0.15f;
    string eventShoot = "onatk";
    #endregion

    public GameObject bullet;


    #region Boot Name Values
    const string atkL = "atk_L";
    const string atk_R = "atk_R";
    const string atkLR = "atk_LR";
    const string atktopbot = "atk_topbot";
    const string atktop = "atk_top";
    const string atkbot = "atk_bot";
    const string atkAll = "atk_all";
    #endregion

    private int count = 0;
    /// <summary>
    /// Pattern selector read by Attack: 0 fires single shots sweeping top, right, bottom, left; 1
    /// fires left-right then top-bottom pairs; 2 fires all four at once. It starts at 0, so the
    /// first pattern is always the sweep.
    /// </summary>
    private int shootRandom;
    /// <summary>
    /// ShootComplete and HandleEvent both branch on this, so it must change together with the
    /// animation, as SetState does.
    /// </summary>
    TRAPCANNON StateTrapCannon;
    /// <summary>
    /// True while a pattern is running; it blocks Attack from starting another.
    /// </summary>
    bool changeState;
    /// <summary>
    /// Bullet rotation captured in Awake; the directional offsets below are subtracted from its z
    /// angle.
    /// </summary>
    Quaternion bulletQuaternion;
    GameObject go;
    #endregion

    #region Unity Functions
    private void Awake()
    {
        trapCannonBone = gameObject.GetComponent<SkeletonAnimation>();
        // Queues the opening AtkTop animation, since shootRandom is still 0 and changeState is
        // false.
        Attack();
        trapCannonBone.state.Complete += ShootComplete;
        trapCannonBone.state.Event += HandleEvent;
        bulletQuaternion = bullet.transform.rotation;
        // The skeleton is paused right away, so the cannon neither animates nor fires until
        // OnBecameVisible re-enables it.
        trapCannonBone.enabled = false;
        enabled = false;
        // The collider stays enabled while the component and skeleton are off.
        GetComponent<Collider2D>().enabled = true;
    }
    #endregion

    #region Logic Functions

    /// <summary>
    /// Starts the pattern picked by shootRandom only when changeState is false, then sets
    /// changeState so that repeated calls, such as the one from OnBecameVisible, do not restart the
    /// animation. Values outside 0 to 2 start nothing and leave changeState false.
    /// </summary>
    void Attack()
    {
        if (!changeState)
        {
            switch (shootRandom)
            {
                case 0:
                    SetState(TRAPCANNON.AtkTop);
                    changeState = true;
                    break;
                case 1:
                    SetState(TRAPCANNON.AtkLR);
                    changeState = true;
                    break;
                case 2:
                    SetState(TRAPCANNON.AtkAll);
                    changeState = true;
                    break;
                default:
                    break;
            }

        }
    }

    #endregion
    #region Public Class Functions
    /// <summary>
    /// Records the state and plays its animation once on track 0, so Complete fires once per pass
    /// and drives ShootComplete. An unlisted value changes neither. The parameter shares the
    /// field's name, so the field is written through this.
    /// </summary>
    public void SetState(TRAPCANNON StateTrapCannon)
    {
        switch (StateTrapCannon)
        {
            case TRAPCANNON.AtkTop:
                this.StateTrapCannon = TRAPCANNON.AtkTop;
                trapCannonBone.state.SetAnimation(0, atktop, false);
                break;
            case TRAPCANNON.AtkR:
                this.StateTrapCannon = TRAPCANNON.AtkR;
                trapCannonBone.state.SetAnimation(0, atk_R, false);
                break;
            case TRAPCANNON.AtkBot:
                this.StateTrapCannon = TRAPCANNON.AtkBot;
                trapCannonBone.state.SetAnimation(0, atkbot, false);
                break;
            case TRAPCANNON.AtkL:
                this.StateTrapCannon = TRAPCANNON.AtkL;
                trapCannonBone.state.SetAnimation(0, atkL, false);
                break;
            case TRAPCANNON.AtkLR:
                this.StateTrapCannon = TRAPCANNON.AtkLR;
                trapCannonBone.state.SetAnimation(0, atkLR, false);
                break;
            case TRAPCANNON.AtkTopBot:
                this.StateTrapCannon = TRAPCANNON.AtkTopBot;
                trapCannonBone.state.SetAnimation(0, atktopbot, false);
                break;
            case TRAPCANNON.AtkAll:
                this.StateTrapCannon = TRAPCANNON.AtkAll;
                trapCannonBone.state.SetAnimation(0, atkAll, false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Advances the chain after each finished pass: AtkTop to AtkR to AtkBot to AtkL, and AtkLR to
    /// AtkTopBot. AtkL, AtkTopBot and AtkAll end a pattern and roll a new one. For example, pattern
    /// 1 plays two passes before SetShootRandom picks again.
    /// </summary>
    void ShootComplete(TrackEntry trackEntry)
    {
        switch (StateTrapCannon)
        {
            case TRAPCANNON.AtkTop:
                SetState(TRAPCANNON.AtkR);
                break;
            case TRAPCANNON.AtkR:
                SetState(TRAPCANNON.AtkBot);
                break;
            case TRAPCANNON.AtkBot:
                SetState(TRAPCANNON.AtkL);
                break;
            case TRAPCANNON.AtkL:
                SetShootRandom();
                break;
            case TRAPCANNON.AtkLR:
                SetState(TRAPCANNON.AtkTopBot);
                break;
            case TRAPCANNON.AtkTopBot:
                SetShootRandom();
                break;
            case TRAPCANNON.AtkAll:
                SetShootRandom();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Spawns bullets when the animation raises an event named "onatk" and ignores other events.
    /// The position of that event inside the animation, not code, sets the firing moment.
    /// </summary>
    void HandleEvent(TrackEntry trackEntry, Spine.Event eventShoot)
    {
        switch (eventShoot.Data.Name.ToString())
        {
            case "onatk":
                switch (StateTrapCannon)
                {
                    case TRAPCANNON.AtkTop:
                        Bone bone0 = OnGetBoneByName(boneName[0]);
                        // Bone WorldX and WorldY are in skeleton space, so TransformPoint maps
                        // them to world space before spawning.
                        go = SmartPool.Instance.Spawn(bullet, transform.TransformPoint(bone0.WorldX, bone0.WorldY, 0), bullet.gameObject.transform.rotation);
                        go.GetComponent<Bullet>().SetupBullet(DataManager.Instance.dataEnemyDefault.BulletTrapCanonDamage, 5, DataManager.Instance.dataEnemyDefault.BulletTrapCanonVelocity, false);
                        break;
                    case TRAPCANNON.AtkR:
                        Bone bone1 = OnGetBoneByName(boneName[1]);
                        // Right is the bullet angle minus 90 degrees; with a bullet z of 0, the
                        // bullet spawns at -90.
                        go = SmartPool.Instance.Spawn(bullet, transform.TransformPoint(bone1.WorldX,bone1.WorldY,0), Quaternion.Euler(0, 0, bulletQuaternion.eulerAngles.z - 90));
                        go.GetComponent<Bullet>().SetupBullet(DataManager.Instance.dataEnemyDefault.BulletTrapCanonDamage, 5, DataManager.Instance.dataEnemyDefault.BulletTrapCanonVelocity, false);
                        break;
                    case TRAPCANNON.AtkBot:
                        Bone bone2 = OnGetBoneByName(boneName[2]);
                        // Bottom subtracts 180 and left subtracts 270, matching the quarter turns
                        // noted in the AtkAll branch.
                        go = SmartPool.Instance.Spawn(bullet.gameObject, transform.TransformPoint(bone2.WorldX, bone2.WorldY,0), Quaternion.Euler(0, 0, bulletQuaternion.eulerAngles.z - 180));
                        go.GetComponent<Bullet>().SetupBullet(DataManager.Instance.dataEnemyDefault.BulletTrapCanonDamage, 5, DataManager.Instance.dataEnemyDefault.BulletTrapCanonVelocity, false);
                        break;
                    case TRAPCANNON.AtkL:
                        Bone bone3 = OnGetBoneByName(boneName[3]);
                        go = SmartPool.Instance.Spawn(bullet.gameObject, transform.TransformPoint(bone3.WorldX, bone3.WorldY,0), Quaternion.Euler(0, 0, bulletQuaternion.eulerAngles.z - 270));
                        go.GetComponent<Bullet>().SetupBullet(DataManager.Instance.dataEnemyDefault.BulletTrapCanonDamage, 5, DataManager.Instance.dataEnemyDefault.BulletTrapCanonVelocity, false);
                        break;
                    case TRAPCANNON.AtkLR:
                        // Pairs reuse the right and left bones with the same offsets as the single
                        // shots, so one event fires two bullets.
                        Bone bone4 = OnGetBoneByName(boneName[1]);
                        Bone bone5 = OnGetBoneByName(boneName[3]);
                        go =SmartPool.Instance.Spawn(bullet, transform.TransformPoint(bone4.WorldX, bone4.WorldY,0), Quaternion.Euler(0, 0, bulletQuaternion.eulerAngles.z - 90));
                        go.GetComponent<Bullet>().SetupBullet(DataManager.Instance.dataEnemyDefault.BulletTrapCanonDamage, 5, DataManager.Instance.dataEnemyDefault.BulletTrapCanonVelocity, false);
                        go = SmartPool.Instance.Spawn(bullet, transform.TransformPoint(bone5.WorldX, bone5.WorldY,0), Quaternion.Euler(0, 0, bulletQuaternion.eulerAngles.z - 270));
                        go.GetComponent<Bullet>().SetupBullet(DataManager.Instance.dataEnemyDefault.BulletTrapCanonDamage, 5, DataManager.Instance.dataEnemyDefault.BulletTrapCanonVelocity, false);
                        break;
                    case TRAPCANNON.AtkTopBot:
                        // Top uses the stored rotation unchanged, and bottom subtracts 180.
                        Bone bone6 = OnGetBoneByName(boneName[0]);
                        Bone bone7 = OnGetBoneByName(boneName[2]);
                        go = SmartPool.Instance.Spawn(bullet, transform.TransformPoint(bone6.WorldX, bone6.WorldY,0), bulletQuaternion);
                        go.GetComponent<Bullet>().SetupBullet(DataManager.Instance.dataEnemyDefault.BulletTrapCanonDamage, 5, DataManager.Instance.dataEnemyDefault.BulletTrapCanonVelocity, false);
                        go = SmartPool.Instance.Spawn(bullet, transform.TransformPoint(bone7.WorldX, bone7.WorldY,0), Quaternion.Euler(0, 0, bulletQuaternion.eulerAngles.z - 180));
                        go.GetComponent<Bullet>().SetupBullet(DataManager.Instance.dataEnemyDefault.BulletTrapCanonDamage, 5, DataManager.Instance.dataEnemyDefault.BulletTrapCanonVelocity, false);
                        break;
                    case TRAPCANNON.AtkAll:
                        // spawn bullet all
                        for (int i = 0; i < 4; i++)
                        {
                            // Looks up each direction in index order; a missing bone ends the
                            // loop, so later directions are skipped while bullets already spawned
                            // remain.
                            Bone boneAllShoot = OnGetBoneByName(boneName[i]);
                            if (boneAllShoot != null)
                            {
                                switch (i)
                                {
                                    case 0:                                         // 0 top 90 right 180 down 270 left
                                        go = SmartPool.Instance.Spawn(bullet, transform.TransformPoint(boneAllShoot.WorldX, boneAllShoot.WorldY,0), bulletQuaternion);
                                        go.GetComponent<Bullet>().SetupBullet(DataManager.Instance.dataEnemyDefault.BulletTrapCanonDamage, 5, DataManager.Instance.dataEnemyDefault.BulletTrapCanonVelocity, false);
                                        break;
                                    case 1:
                                        go = SmartPool.Instance.Spawn(bullet, transform.TransformPoint(boneAllShoot.WorldX, boneAllShoot.WorldY,0), Quaternion.Euler(0, 0, bulletQuaternion.eulerAngles.z - 90));
                                        go.GetComponent<Bullet>().SetupBullet(DataManager.Instance.dataEnemyDefault.BulletTrapCanonDamage, 5, DataManager.Instance.dataEnemyDefault.BulletTrapCanonVelocity, false);
                                        break;
                                    case 2:
                                        go = SmartPool.Instance.Spawn(bullet, transform.TransformPoint(boneAllShoot.WorldX, boneAllShoot.WorldY,0), Quaternion.Euler(0, 0, bulletQuaternion.eulerAngles.z - 180));
                                        go.GetComponent<Bullet>().SetupBullet(DataManager.Instance.dataEnemyDefault.BulletTrapCanonDamage, 5, DataManager.Instance.dataEnemyDefault.BulletTrapCanonVelocity, false);
                                        break;
                                    case 3:
                                        go = SmartPool.Instance.Spawn(bullet, transform.TransformPoint(boneAllShoot.WorldX, boneAllShoot.WorldY,0), Quaternion.Euler(0, 0, bulletQuaternion.eulerAngles.z - 270));
                                        go.GetComponent<Bullet>().SetupBullet(DataManager.Instance.dataEnemyDefault.BulletTrapCanonDamage, 5, DataManager.Instance.dataEnemyDefault.BulletTrapCanonVelocity, false);
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else
                                break;

                        }
                        break;
                    default:
                        break;
                }
                break;
            default:
                break;
        }
    }


    #endregion
    /// <summary>
    /// Clears changeState so Attack accepts a new pick. Random.Range with int bounds excludes the
    /// upper one, so shootRandom is 0, 1 or 2 and Attack always starts a pattern.
    /// </summary>
    void SetShootRandom()
    {
        changeState = false;
        shootRandom = UnityEngine.Random.Range(0, 3);
        Attack();
    }


    #region Public Class Function
    /// <summary>
    /// FindBone yields null when no bone matches; only the AtkAll loop checks for that.
    /// </summary>
    public Bone OnGetBoneByName(string name)
    {
        return trapCannonBone.Skeleton.FindBone(name);
    }

    /// <summary>
    /// Pausing the SkeletonAnimation stops its updates, so no Complete or "onatk" events fire off
    /// screen and the pattern resumes where it stopped.
    /// </summary>
    void OnBecameInvisible()
    {
        enabled = false;
        trapCannonBone.enabled = false;
    }

    /// <summary>
    /// Resumes the skeleton; Attack starts nothing while changeState is set, so the current pattern
    /// simply continues.
    /// </summary>
    void OnBecameVisible()
    {
        enabled = true;
        trapCannonBone.enabled = true;
        Attack();
    }
    #endregion
}
