/*
 * Runs a Spine-animated crossbow trap that cycles through three attack animations, pausing two
 * seconds after each one completes. Each animation's "onatk" event fires a fan of pooled bullets
 * from named skeleton bones. The start angle, bullet count, angle step and bone stride are chosen
 * by the current AnimState. Awake queues the first animation but disables both the skeleton and
 * this component, so the trap stays idle until they are enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;
using Spine.Unity.Examples;
using Sirenix.OdinInspector;


public class TrapCrossbow : MonoBehaviour
{
    SkeletonAnimation AnimCrossBow;

    /// <summary>
    /// Tracks which attack is playing; HandleEvent reads it to pick the bullet pattern and
    /// DelayAttack advances it.
    /// </summary>
    TRAPCROSSBOW AnimState;

    #region  ANIMATOR



    const string atkall = "atk_all_test";

    const string atk41 = "atk4_1";

    const string atk42 = "atk4_2";



    #endregion

    public GameObject BulletCross;


    /// <summary>
    /// Bone slots indexed by Attack; the three patterns reach indices 0 to 7.
    /// </summary>
    private string[] boneName = {
        "bone3",
        "bone7",
        "bone10",
        "bone11",
        "bone5",
        "bone19",
        "bone14",
        "bone15"
    };

    private void Awake()
    {
        AnimCrossBow = gameObject.GetComponent<SkeletonAnimation>();

        AnimCrossBow.state.Complete += CrossbowAnimationComplete;
        AnimCrossBow.state.Event += HandleEvent;

        AnimState = TRAPCROSSBOW.atk42;
        AnimCrossBow.state.SetAnimation(0, atk42, false);

        // Replaces any inspector-assigned prefab with the one loaded from the asset bundle.
        BulletCross = AssetBundleController.Instance.LoadGameObjectFromEnemy("BulletCrossbow");

        AnimCrossBow.enabled = false;
        this.enabled = false;
    }


    private void HandleEvent(TrackEntry trackEntry, Spine.Event eventShoot)
    {
        switch (eventShoot.Data.Name)
        {
            case "onatk":
                switch (AnimState)
                {
                    case TRAPCROSSBOW.atk42:
                        // Angles 180, 270, 360 and 450 from bones 0, 2, 4 and 6.
                        Attack(90, 4, 90, 2, -2);
                        break;
                    case TRAPCROSSBOW.atk41:
                        // Angles 225, 315, 405 and 495 from bones 1, 3, 5 and 7.
                        Attack(135, 4, 90, 2, -1);
                        break;
                    case TRAPCROSSBOW.atkall:
                        // Eight bullets from 180 to 495 in 45-degree steps, one from each bone 0
                        // to 7.
                        Attack(135, 8, 45, 1, -1);
                        break;
                }
                break;
            default:
                break;
        }

    }

    private void CrossbowAnimationComplete(TrackEntry trackEntry)
    {
        // Every completion on the skeleton schedules the next attack after two seconds.
        StartCoroutine(DelayAttack(2.0f));
    }
    private void ShootBullet(float alpha, string bonename)
    {
        Bone shootBone = OnGetBoneByName(bonename);

        // The bone position is local to the skeleton, so TransformPoint converts it to world
        // space. The bullet's z rotation is the prefab's z minus alpha.
        var bullet = SmartPool.Instance.Spawn(BulletCross,
            transform.TransformPoint(shootBone.WorldX, shootBone.WorldY, 0), Quaternion.Euler(0, 0, BulletCross.transform.rotation.eulerAngles.z - alpha));

        bullet.GetComponent<Bullet>().SetupBullet(DataManager.Instance.dataEnemyDefault.BulletTrapCrossBowDamage, 5f, DataManager.Instance.dataEnemyDefault.BulletTrapCrossBowVelocity, false);
    }
    /// <summary>
    /// Angle and bone index are both advanced before each shot, so the first bullet uses startAngle
    /// + NextAlpha and bone boneStart + Nexbone; that is why callers pass a negative boneStart.
    /// </summary>
    private void Attack(int startAngle, int AmountAttack, int NextAlpha, int Nexbone, int boneStart)
    {
        int boneIndex = boneStart;
        float angle = startAngle;

        for (int i = 0; i < AmountAttack; i++)
        {
            angle = angle + NextAlpha;
            boneIndex = boneIndex + Nexbone;

            ShootBullet(angle, boneName[boneIndex]);
        }
    }

    public Bone OnGetBoneByName(string name)
    {
        return AnimCrossBow.Skeleton.FindBone(name);
    }

    /// <summary>
    /// Advances the cycle atk4_2 → atk4_1 → atk_all_test → atk4_2 and plays the next animation
    /// once.
    /// </summary>
    IEnumerator DelayAttack(float delay)
    {
        yield return new WaitForSeconds(delay);

        switch (AnimState)
        {
            case TRAPCROSSBOW.atk42:
                AnimCrossBow.state.SetAnimation(0, atk41, false);
                AnimState = TRAPCROSSBOW.atk41;
                break;
            case TRAPCROSSBOW.atk41:
                AnimCrossBow.state.SetAnimation(0, atkall, false);
                AnimState = TRAPCROSSBOW.atkall;
                break;
            case TRAPCROSSBOW.atkall:
                AnimCrossBow.state.SetAnimation(0, atk42, false);
                AnimState = TRAPCROSSBOW.atk42;
                break;
        }
    }

}
