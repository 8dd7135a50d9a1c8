/*
 * Shared base for boss enemies. On Awake it loads HP, speed, skill delays, damages and the skill
 * list for its BossType from DataManager and shows the boss HP bar, and on Start it caches the
 * Spine SkeletonAnimation. Damage enters through Onhit or OnhitCrit; both act only while the game
 * is playing, clamp HP at zero and call OnDie, which subclasses extend. The bossHP property sorts
 * current HP into three tiers for skill choice, and RotateBossBySkillDirection turns the boss
 * gradually toward a point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;
using Event = Spine.Event;
using Object = System.Object;

public class BossController : MonoBehaviour, IDamage
{
    public BossType BossType;

    protected SkeletonAnimation BossAnimation;
    public BOSS_STATE statePresent;
    protected SKILL_USE skillUse;
    public STATE_LIFE stateLive;
    
    protected float delaySkill1;
    protected float delaySkill2;
    protected float delaySkill3;
    protected float delaySkill4;

    protected float damNormal;
    protected float damSkill1;
    protected float damSkill2;
    protected float damSkill3;
    protected float dameSkill4;

    public float hp;
    protected float speed;
    protected float maxHp;

    /// <summary>
    /// Percent thresholds of maxHp used by bossHP: above 80 percent is high, above 40 up to 80 is
    /// normal, and 40 or below is low.
    /// </summary>
    protected int HightHp = 80, LowHp = 40;

    protected float normalAttackDelay;

    protected bool move;
    protected bool lookTarget;

    protected BossCamp bossCamp;

    public List<BossSkill> listBossSkills = new List<BossSkill>();

    /// <summary>
    /// Recomputed on every read from hp and maxHp. With maxHp 1000, hp 900 gives HIGHTHP, hp 800
    /// gives NOMARHP because the first test is strict, and hp 400 gives LOWHP.
    /// </summary>
    protected BOSS_HP bossHP
    {
        get
        {
            if (hp > HightHp * maxHp / 100)
            {
                return BOSS_HP.HIGHTHP;
            }
            if (hp <= HightHp * maxHp / 100 && hp > LowHp * maxHp / 100)
            {
                return BOSS_HP.NOMARHP;
            }
            return BOSS_HP.LOWHP;
        }
    }

    public virtual void Awake()
    {
        // Loads stats here so hp and maxHp are set before any Start runs; the DataManager and
        // UIGamePlayController instances must already exist.
        GetdataBoss(BossType);

        this.gameObject.layer = LayerMask.NameToLayer("Enemy");
        this.gameObject.tag = "Enemy";
    }


    public virtual void Start()
    {

        this.BossAnimation = this.gameObject.GetComponent<SkeletonAnimation>();
        this.stateLive = STATE_LIFE.Live;
    }

    public Bone OnGetBoneByName(string name)
    {
        return this.BossAnimation.Skeleton.FindBone(name);
    }

    public void GetdataBoss(BossType bossType)
    {
        // Indexes bossModels by the numeric value of bossType, so the enum order must match the
        // data list; hp starts equal to maxHp.
        maxHp = DataManager.Instance.dataBossDefault.bossModels[(int) bossType].Hp;
        hp = DataManager.Instance.dataBossDefault.bossModels[(int) bossType].Hp;
        speed = DataManager.Instance.dataBossDefault.bossModels[(int) bossType].Speed;
        delaySkill1 = DataManager.Instance.dataBossDefault.bossModels[(int) bossType].DelaySkill1;
        delaySkill2 = DataManager.Instance.dataBossDefault.bossModels[(int) bossType].DelaySkill2;
        delaySkill3 = DataManager.Instance.dataBossDefault.bossModels[(int) bossType].DelaySkill3;
        delaySkill4 = DataManager.Instance.dataBossDefault.bossModels[(int) bossType].DelaySkill4;
        normalAttackDelay =
            DataManager.Instance.dataBossDefault.bossModels[(int) bossType].NomarAttackDelay;
        damNormal = DataManager.Instance.dataBossDefault.bossModels[(int) bossType].DamNormal;
        damSkill1 = DataManager.Instance.dataBossDefault.bossModels[(int) bossType].DamSkill1;
        damSkill2 = DataManager.Instance.dataBossDefault.bossModels[(int) bossType].DamSkill2;
        damSkill3 = DataManager.Instance.dataBossDefault.bossModels[(int) bossType].DamSkill3;
        dameSkill4 = DataManager.Instance.dataBossDefault.bossModels[(int) bossType].DamSkill4;
        listBossSkills = DataManager.Instance.dataBossDefault.bossModels[(int) bossType].listBossSkill;

        UIGamePlayController.Instance.ShowBossHP((int) hp, (int) maxHp);
    }

    /// <summary>
    /// Converts the target offset into local space, takes its angle from the local x axis and
    /// subtracts 90 so the local up axis points at it. It then caps the turn at 10 degrees per
    /// call. Example: a target straight along local x gives 0, then -90, which is capped to a 10
    /// degree clockwise step applied on top of the current rotation.
    /// </summary>
    public virtual void RotateBossBySkillDirection(Vector3 target)
    {
        Vector3 relative = target - this.transform.position;
        relative = this.transform.InverseTransformDirection(relative);
        float angle = Mathf.Atan2(relative.y, relative.x) * Mathf.Rad2Deg;

        angle -= 90;
        Quaternion rotation = Quaternion.Euler(0, 0, angle);
        rotation = Quaternion.RotateTowards(Quaternion.identity, rotation, 10);
        this.transform.rotation = rotation * this.transform.rotation;
    }

    public void SetupBossCamp(BossCamp camp)
    {
        this.bossCamp = camp;
    }
    
    #region action

    /// <summary>
    /// Returns false and changes nothing outside the playing state. Damage equal to or above
    /// current hp kills: hp 50 hit for 50 becomes 0 and OnDie runs, while hp 50 hit for 30 leaves
    /// 20. The HP bar is refreshed in both cases.
    /// </summary>
    public virtual bool Onhit(float dam, bool showLostHp = true)
    {
        if (GamePlayController.Instance.gameState == GAME_STATE.playing)
        {
            if (hp > dam)
            {
                hp = hp - dam;
            }
            else
            {
                hp = 0;
                stateLive = STATE_LIFE.Die;
                OnDie();
            }
            
            UIGamePlayController.Instance.ShowBossHP((int) hp, (int) maxHp);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Applies damage by the same rules as Onhit, including the HP bar refresh.
    /// </summary>
    public virtual bool OnhitCrit(float dam, bool showLostHp = true)
    {
        if (GamePlayController.Instance.gameState == GAME_STATE.playing)
        {
            if (hp > dam)
            {
                hp = hp - dam;
            }
            else
            {
                hp = 0;
                stateLive = STATE_LIFE.Die;
                OnDie();
            }
            
            UIGamePlayController.Instance.ShowBossHP((int) hp, (int) maxHp);
            
            return true;
        }
        return false;
    }

    /// <summary>
    /// Base death steps: moves the renderer to the GroundTop sorting layer, sets
    /// DataManager.immortal in astrology mode and stops this component's coroutines.
    /// </summary>
    public virtual void OnDie()
    {
        this.BossAnimation.gameObject.GetComponent<MeshRenderer>().sortingLayerName = "GroundTop";

        if (GlobalData.ModeGame == MODE_GAME.ASTROLOGY)
        {
            DataManager.Instance.immortal = true;
        }

        StopAllCoroutines();
    }

    /// <summary>
    /// These status effect handlers have empty bodies, so stuns, freezes and slows have no effect
    /// on a boss.
    /// </summary>
    public void OnStuned(float time)
    {
    }

    public void OnFrozened(float time)
    {
    }

    public void OnSlow(float decreaseSpeed)
    {
    }

    public void UnOnSlow(float decreaseSpeed)
    {
    }

    public void OnSlow(float time, float decreaseSpeed)
    {
    }

    #endregion
}
