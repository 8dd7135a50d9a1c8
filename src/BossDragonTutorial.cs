/*
 * Runs a scripted dragon boss for a tutorial fight as a chain of Spine animations. Each clip's
 * keyframe events spawn bullets from named bones, and each clip's completion (AnimationComplete)
 * or a timed coroutine (DelaySkill) picks the next clip according to the HP band in bossHP. The
 * pattern is six head shots, then a band-specific skill: flying to PosMove and firing rotating
 * rings, alternating wing shots, or a timed child hazard. After the skill, EndAction walks the
 * boss back to its start point and the attacks resume. Update drives the per-frame movement flags
 * (move, callbackAction) that those handlers set. On death in tutorial chapter 0 the game freezes,
 * a tutorial panel appears, and OnBossTutorialDie plays an unscaled ultimate and locks the
 * player's skills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using DG.Tweening;
using UnityEngine.SceneManagement;
using TextManager;

/// <summary>
/// Reads hp, bossHP, speed, listBossSkills, the skill delays and the state fields inherited from
/// BossController; this class only sequences clips and movement around them.
/// </summary>
public class BossDragonTutorial : BossController
{

    protected float timeFireBreath = 5f;
    /// <summary>
    /// Number of skill1 volleys per flight; CheckSkill1 compares CountDelaySkill1 against it.
    /// </summary>
    protected int AmoutShootSkill1 = 8;
    public GameObject BulletSkill1;
    public GameObject BulletSkill2L;
    public GameObject BulletSkill2R;

    #region bullet

    public GameObject bulletNormal;
    public GameObject BulletUltimate;
    public GameObject UltimateEffect;
    protected bool onskill4;
    /// <summary>
    /// Child 0 of the boss, fetched in Start; switched on for the looping skill4_on phase and off
    /// when that phase ends or the boss dies.
    /// </summary>
    protected GameObject BUlletSkill2;
    /// <summary>
    /// Flight target for skill1 and skill2: the boss camp's object when one is set, otherwise the
    /// boss itself, in which case the boss hovers in place for the timed flight.
    /// </summary>
    public GameObject PosMove
    {
        get
        {
            if (bossCamp != null)
            {
                return bossCamp.gameObject;
            }
            return gameObject;
        }
    }
    #endregion

    #region Trivial things

    /// <summary>
    /// Skill1 volleys fired in the current flight, incremented by each skill1 onatk event and reset
    /// to 0 by CheckSkill1 after the last one.
    /// </summary>
    protected int CountDelaySkill1;
    /// <summary>
    /// Base angle in degrees for the skill1 ring; it is only ever increased, so each new flight
    /// continues the rotation from where the last one stopped.
    /// </summary>
    protected float radianShootSkill1;
    protected int countNormalAttack;
    protected int countSkill3;
    #endregion

    #region animation

    /// <summary>
    /// Constant names and clip names do not line up: skill2Pre/On/off play the skill4_* clips,
    /// skill4Pre/on/skil4off play the skill2_* clips, and BoneSkill3L names wing3_R2 while
    /// BoneSkill3R names wing3_L2.
    /// </summary>
    const string Atk1 = "atk1";
    const string Atk2 = "atk2";
    const string Atk3 = "atk3";
    const string fly = "fly";
    const string flyPre = "fly_pre";
    const string hurt = "hurt";
    const string idle = "idle";
    const string idleFly = "idleFly";
    const string skill1 = "skill1";
    const string skill4on = "skill2_on";
    const string die = "die";
    const string ultimate = "ultimate";
    const string skil4off = "skill2_end";
    const string skill4Pre = "skill2_pre";
    const string skill3 = "skill3";
    const string skill3L = "skill3_l";
    const string skill3R = "skill3_r";
    const string run = "run";
    const string skill2Pre = "skill4_pre";
    const string skill2On = "skill4_on";
    const string skill2off = "skill4_end";
    const string BoneHead = "head2";
    const string BoneSkill3L = "wing3_R2";
    const string BoneSkill3R = "wing3_L2";
    #endregion
    /// <summary>
    /// Home point captured in Start; EndAction sends the boss back here, and CallbackAction
    /// finishes only when the position equals it exactly.
    /// </summary>
    private Vector3 posPresent;
    /// <summary>
    /// Current movement target, shared by BossMove (set to PosMove before a flight) and
    /// CallbackAction (set to posPresent by EndAction).
    /// </summary>
    private Vector3 posMOVetoAttack;
    private Vector3 posSkill4;
    /// <summary>
    /// While true, Update walks the boss home through CallbackAction.
    /// </summary>
    private bool callbackAction;
    /// <summary>
    /// Which skill BossMove starts when its flight timer runs out: skill1 or skill2On.
    /// </summary>
    private string skilllatemove;
    /// <summary>
    /// Seconds left in the current BossMove flight; starts at 2 and is reset to 2 after each
    /// flight.
    /// </summary>
    private float countTime;

    /// <summary>
    /// Set by OnBossTutorialDie; stops all of Update's work from then on.
    /// </summary>
    private bool isDIe;
    private bool isCallShowText;



    //=============================================Unity Function=====================================

    #region Unity Function
    /// <summary>
    /// Awakes this instance.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    public override void Start()
    {
        // Taken before anything moves the boss, so it is the spawn position the boss returns to
        // after each skill.
        posPresent = transform.position;

        base.Start();
        BossAnimation.enabled = true;
        //set call back animation
        BossAnimation.state.Event += HandleEvent;
        BossAnimation.state.Complete += AnimationComplete;
        // Assumes the hazard object is the first child in the hierarchy.
        BUlletSkill2 = this.gameObject.transform.GetChild(0).gameObject;
        // The income intro plays regardless of Time.timeScale; its completion handler turns this
        // back off.
        BossAnimation.IgnoreTimeScale = true;
        SetAnimation("income", false, SKILL_USE.None);
        countTime = 2f;
        // HP is fixed at 10000 here after base.Start, then pushed to the HP bar.
        maxHp = 10000;
        hp = 10000;

        UIGamePlayController.Instance.ShowBossHP((int)hp, (int)maxHp);
    }

    private void Update()
    {
        // Once OnBossTutorialDie sets isDIe, Update does nothing, so neither movement nor the
        // death branch runs again.
        if (stateLive != STATE_LIFE.None && !isDIe)
        {
            switch (stateLive)
            {
                case STATE_LIFE.Live:
                    // lookTarget is cleared during flights and the walk home, so the boss faces
                    // its path there instead of the hero.
                    if (lookTarget)
                        RotateBossBySkillDirection(GamePlayController.Instance.CurrentHero.transform.position);
                    BossMove();
                    CallbackAction();
                   
                    break;
                case STATE_LIFE.Die:
                    // Reapplied every frame while in Die; when TutorialChap is not 0, this is all
                    // the branch does.
                    Time.timeScale = 0f;
                    // isCallShowText makes the tutorial set-up run once, although the Die case is
                    // reached every frame.
                    if (DataManager.Instance.TutorialChap == 0 && isCallShowText==false)
                    {
                        isCallShowText = true;
                        UIGamePlayController.Instance.OnHideAllControllButton();
                        GamePlayController.Instance.CurrentHero.heroState = HERO_STATE.idle;
                        GamePlayController.Instance.CurrentHero.skeletonAnimation.IgnoreTimeScale = true;
                        // The hero's animation ignores the frozen time scale but plays at 0.2
                        // speed, so it keeps moving slowly while gameplay is paused.
                        GamePlayController.Instance.CurrentHero.skeletonAnimation.timeScale = 0.2f;
                        UIGamePlayController.Instance.map1Tutorial.OnShowTutorial(2,false);
                        // Registers OnBossTutorialDie as the panel's callback, leaving the actual
                        // death sequence to the tutorial UI.
                        UIGamePlayController.Instance.map1Tutorial.callback = OnBossTutorialDie;
                    }
                    break;
                    
            }
        
        }
       
    }
    public void OnBossTutorialDie()
    {
        Time.timeScale = 0f;
        // Setting isDIe halts Update, and StopAllCoroutines cancels any pending DelaySkill, so no
        // queued attack restarts the loop.
        isDIe = true;
        hp = 1f;
        BUlletSkill2.gameObject.SetActive(false);
        StopAllCoroutines();
        // DIE must be set before the ultimate starts, so that AnimationComplete takes its death
        // branch and turns the finished ultimate into a looping idle.
        SetState(BOSS_STATE.DIE);
        // Time.timeScale is 0 here, so the ultimate only plays because it ignores time scale; its
        // onatk and oneffect events still spawn bullets and effects.
        BossAnimation.IgnoreTimeScale = true;
        SetAnimation(ultimate, false, SKILL_USE.None);
        UIGamePlayController.Instance.OnLockSkill(1, true);
        UIGamePlayController.Instance.OnLockSkill(2, true);
        UIGamePlayController.Instance.OnLockSkill(3, true);
        UIGamePlayController.Instance.OnLockDash(true);
    }
    #endregion
    //=============================================Voids=================================================

    #region voids

    /// <summary>
    /// Chooses the next action of the boss by its hp
    /// </summary>
    public void GetActionFollowHpBoss()
    {
        // Every band opens with the same Atk3 shot; the bands only split once CheckNormalAttack
        // has counted six shots.
        switch (bossHP)
        {
            case BOSS_HP.HIGHTHP:
                SetState(BOSS_STATE.ATK);
                SetAnimation(Atk3, false, SKILL_USE.NormalAttack);
                break;
            case BOSS_HP.NOMARHP:
                SetState(BOSS_STATE.ATK);
                SetAnimation(Atk3, false, SKILL_USE.NormalAttack);
                break;
            case BOSS_HP.LOWHP:
                SetState(BOSS_STATE.ATK);
                SetAnimation(Atk3, false, SKILL_USE.NormalAttack);
                break;

        }
    }

    /// <summary>
    /// Calls the skill1.
    /// </summary>
    /// <param name="radian">Radian.</param>
    public void CallSkill1(float radian)
    {
        float bulletAngle = -45;
        var bone = OnGetBoneByName(BoneHead);
        // bulletAngle is raised before use, so the eight bullets leave at radian minus 0, 45, ...,
        // 315 degrees, a full ring; for example, radian 12.5 gives 12.5, -32.5, ..., -302.5.
        for (var i = 0; i < 8; i++)
        {
            bulletAngle += 45;
            var bullet = SmartPool.Instance.Spawn(BulletSkill1.gameObject, transform.TransformPoint(bone.WorldX, bone.WorldY, 0), Quaternion.Euler(0, 0, radian - bulletAngle));
            // Damage, lifetime and speed come from skill slot 1 of listBossSkills.
            bullet.GetComponent<BossBullet>().SetupBullet(listBossSkills[1].DamageEffect, listBossSkills[1].TimeAlive, listBossSkills[1].Speed, false);
        }
    }

    /// <summary>
    /// While onskill4 is set, charges at the hero's current position at ten times the base speed
    /// and hands off to EndAction on arrival; MoveTowards snaps onto the target within one step, so
    /// the exact equality can become true.
    /// </summary>
    void Skill4()
    {
        if (onskill4)
        {
            RotateBossBySkillDirection(GamePlayController.Instance.CurrentHero.transform.position);
            transform.position = Vector3.MoveTowards(transform.position, GamePlayController.Instance.CurrentHero.transform.position, Time.deltaTime * speed * 10f);
            if (transform.position == GamePlayController.Instance.CurrentHero.transform.position)
            {
                EndAction();
                onskill4 = false;
            }
        }
    }

    /// <summary>
    /// Boss move with target
    /// </summary>
    void BossMove()
    {
        if (move)
        {
            lookTarget = false;
            RotateBossBySkillDirection(PosMove.transform.position);
            // The flight is timed, not distance-based: after 2 seconds of scaled time, the skill
            // starts wherever the boss has reached.
            transform.position = Vector3.MoveTowards(transform.position, posMOVetoAttack, Time.deltaTime * speed);
            countTime -= Time.deltaTime;
            if (countTime <= 0)
            {
                // Re-enables the collider that CheckNormalAttack turned off before the HIGHTHP
                // flight.
                gameObject.GetComponent<Collider2D>().enabled = true;
                switch (skilllatemove)
                {
                    case skill1:
                        
                        SetState(BOSS_STATE.SKILL1);
                        SetAnimation(skill1, false, SKILL_USE.None);
                        break;
                    case skill2On:
                        SetState(BOSS_STATE.SKILL2);
                        SetAnimation(skill2Pre, false, SKILL_USE.Skill2);
                        break;
                }
                lookTarget = true;
                move = false;
                countTime = 2f;
            }
        }
    }

    /// <summary>
    /// Sets the animation.
    /// </summary>
    /// <param name="animName">Animator name.</param>
    /// <param name="Looping">If set to <c>true</c> looping.</param>
    /// <param name="skillUsing">Skill using.</param>
    void SetAnimation(string animName, bool Looping, SKILL_USE skillUsing, System.Action delayAction = null)
    {
        // skillUse is overwritten on every call, and DelaySkill reads it only when its wait ends,
        // so the last SetAnimation before the timer expires decides what happens next; delayAction
        // runs synchronously, right after the clip is set.
        skillUse = skillUsing;
        BossAnimation.state.SetAnimation(0, animName, Looping);
        if (delayAction != null)
        {
            delayAction();
        }
    }

    /// <summary>
    /// Handles the event adding on boss.
    /// </summary>
    /// <param name="trackEntry">Track entry.</param>
    /// <param name="eventShoot">Event shoot.</param>
    private void HandleEvent(Spine.TrackEntry trackEntry, Spine.Event eventShoot)
    {
        // onatk spawns the projectile for whichever clip raised it, and oneffect spawns the
        // ultimate's visual; there is no death check here, so the ultimate keeps firing after
        // OnBossTutorialDie.
        switch (eventShoot.Data.Name)
        {
            case "onatk":
                switch (trackEntry.animation.name)
                {
                    case Atk3:
                        // Counted per event, so six Atk3 events, not six clip completions, end the
                        // attack phase.
                        countNormalAttack++;
                        var bone = OnGetBoneByName(BoneHead);
                        // TransformPoint converts the bone's skeleton-space position to world
                        // space, so shots leave from the head wherever it is in the animation.
                        var normalBullet = SmartPool.Instance.Spawn(bulletNormal, transform.TransformPoint(bone.WorldX, bone.WorldY, 0),
                                      transform.rotation);
                        normalBullet.GetComponent<BulletNormal>().SetupBullet(listBossSkills[0].DamageEffect, listBossSkills[0].TimeAlive,
                                                                   listBossSkills[0].Speed, false);
                        break;
                    case skill1:
                        CountDelaySkill1++;
                        CallSkill1(radianShootSkill1);
                        break;
                    case skill3L:
                        var boneL = OnGetBoneByName(BoneSkill3L);
                        var bulletL = SmartPool.Instance.Spawn(BulletSkill2L, transform.TransformPoint(boneL.WorldX, boneL.WorldY, 0),
                                                      transform.rotation);
                        bulletL.GetComponent<BulletNormal>().SetupBullet(listBossSkills[3].DamageEffect, listBossSkills[3].TimeAlive,
                                                                   listBossSkills[3].Speed, false);
                        break;
                    case skill3R:
                        var boneR = OnGetBoneByName(BoneSkill3R);
                        var bulletR = SmartPool.Instance.Spawn(BulletSkill2R, transform.TransformPoint(boneR.WorldX, boneR.WorldY, 0),
                                                      transform.rotation);
                        bulletR.GetComponent<BulletNormal>().SetupBullet(listBossSkills[3].DamageEffect, listBossSkills[3].TimeAlive,
                                                                   listBossSkills[3].Speed, false);
                        break;
                    case ultimate:
                        var boneU = OnGetBoneByName(BoneHead);
                        var ultimateBullet = SmartPool.Instance.Spawn(BulletUltimate, transform.TransformPoint(boneU.WorldX, boneU.WorldY, 0),
                                                      transform.rotation);
                        // Uses slot 0's damage and lifetime but a fixed speed of 10 instead of the
                        // table speed.
                        ultimateBullet.GetComponent<Boss1TutorialUltimateBullet>().SetupBullet(listBossSkills[0].DamageEffect, listBossSkills[0].TimeAlive, 10, false);
                        break;
                }
                break;
            case "oneffect":
                if (trackEntry.animation.name == ultimate)
                {
                    var bone = OnGetBoneByName(BoneHead);
                    SmartPool.Instance.Spawn(UltimateEffect, transform.TransformPoint(bone.WorldX, bone.WorldY, 0),
                                                   transform.rotation);
                }
                break;
        }

    }

    /// <summary>
    /// on each animation run complete
    /// </summary>
    /// <param name="trackEntry">Track entry.</param>
    void AnimationComplete(Spine.TrackEntry trackEntry)
    {
        // Spine raises Complete at the end of every pass of a looping clip as well, so looping
        // clips listed here, such as skill2_on, are cut after one pass.
        if (statePresent != BOSS_STATE.DIE)
        {
            switch (trackEntry.animation.name)
            {
                case Atk3:
                    CheckNormalAttack();
                    break;
                case hurt:
                    break;
                    case flyPre:
                    SetAnimation(fly, true, SKILL_USE.None);
                    break;
                case skill1:
                    CheckSkill1();
                    break;
                case skill2Pre:
                    // skill4_on has no case of its own, so it keeps looping until the 5 second
                    // DelaySkill ends it; the hazard child is shown for that window.
                    SetAnimation(skill2On, true, SKILL_USE.Skill2, () =>
                    {
                        RunDelaySkill(5f);
                    });
                    BUlletSkill2.gameObject.SetActive(true);
                    break;
                case skill4on:
                    SetAnimation(skil4off, false, SKILL_USE.None);
                    break;
                case skill4Pre:
                    SetAnimation(skill4on, true, SKILL_USE.None);
                    break;
                case skill3L:
                    CheckSkill3();
                    break;
                case skill3R:
                    CheckSkill3();
                    break;
                case "income":
                    // Shows tutorial step 1 only in chapter 0 and only when the panel's CountTime
                    // is 1.
                    if (DataManager.Instance.TutorialChap == 0 && UIGamePlayController.Instance.map1Tutorial.CountTime == 1)
                    {
                        UIGamePlayController.Instance.map1Tutorial.OnShowTutorial(1, true);
                    }
                    // Back on scaled time, so pauses and slow motion affect the boss from here on.
                    BossAnimation.IgnoreTimeScale = false;
                    GetActionFollowHpBoss();
                    break;

            }
        }else
        {
            // After death only the ultimate's end is handled, settling the boss into a looping
            // idle.
            if(trackEntry.animation.name==ultimate)
            {
               
                SetAnimation(idle, true, SKILL_USE.None);
            }
        }

    }


    void RunDelaySkill(float time)
    {
        StartCoroutine(DelaySkill(time));
    }

    /// <summary>
    /// Delaies the skill.
    /// </summary>
    /// <returns>The skill.</returns>
    /// <param name="delay">Delay.</param>
    public IEnumerator DelaySkill(float delay)
    {
        // WaitForSeconds uses scaled time, so a pending step stalls while Time.timeScale is 0.
        yield return new WaitForSeconds(delay);

        // Branches on skillUse as it stands when the wait ends, not as it was when the coroutine
        // started.
        switch (skillUse)
        {
            case SKILL_USE.NormalAttack:
                        lookTarget = true;
                        SetAnimation(Atk3, false, SKILL_USE.NormalAttack);
                
                break;
            case SKILL_USE.Skill1:
                        SetAnimation(skill1, false, SKILL_USE.None);
                
                break;
            case SKILL_USE.Skill2:
                switch (bossHP)
                {
                    // HIGHTHP never reaches skill2 through the shown flow, so nothing happens
                    // here.
                    case BOSS_HP.HIGHTHP:
                        break;
                    case BOSS_HP.NOMARHP:
                        BUlletSkill2.gameObject.SetActive(false);
                        EndAction();
                        break;
                    case BOSS_HP.LOWHP:
                        BUlletSkill2.gameObject.SetActive(false);
                        // Starts the wing chain with countSkill3 at 0, so LOWHP fires five wing
                        // shots (L, R, L, R, L), one more than NOMARHP.
                        SetAnimation(skill3L, false, SKILL_USE.Skill3);
                        break;
                }
                break;
            case SKILL_USE.Skill3:
                countSkill3++;
                // Alternates wings by count; for example, from 0 the next four waits play skill3R,
                // skill3L, skill3R and skill3L, and CheckSkill3 stops the chain at 4.
                switch (countSkill3)
                {
                    case 1:
                        SetAnimation(skill3R, false, SKILL_USE.Skill3);
                        break;
                    case 2:
                        SetAnimation(skill3L, false, SKILL_USE.Skill3);
                        break;
                    case 3:
                        SetAnimation(skill3R, false, SKILL_USE.Skill3);
                        break;
                    case 4:
                        SetAnimation(skill3L, false, SKILL_USE.Skill3);
                        break;
                }
                break;
            case SKILL_USE.Skill4:
                onskill4 = false;
                EndAction();
                break;
            case SKILL_USE.FireLaser:
                EndAction();
                break;
            case SKILL_USE.EndAction:
                GetActionFollowHpBoss();
                break;
        }

    }
    /// <summary>
    ///  check state of boss to callback action
    /// </summary>
    void CallbackAction()
    {
        if (callbackAction)
        {
            RotateBossBySkillDirection(posMOVetoAttack);
            transform.position = Vector3.MoveTowards(transform.position, posMOVetoAttack, Time.deltaTime * speed);
            // It moves toward posMOVetoAttack but tests against posPresent; EndAction makes the
            // two equal, so the walk ends on arrival home.
            if (transform.position == posPresent)
            {
                skillUse = SKILL_USE.EndAction;
                lookTarget = true;
                // Waits 2 seconds at home, then the EndAction case restarts the cycle with
                // GetActionFollowHpBoss.
                StartCoroutine(DelaySkill(2f));
                callbackAction = false;
            }
        }
    }

    void EndAction()
    {
        // Ends the current skill: the next frames walk the boss home, looping the run clip, with
        // hero tracking off until it arrives.
        callbackAction = true;
        posMOVetoAttack = posPresent;
        lookTarget = false;
        SetAnimation(run, true, SKILL_USE.None);

    }


    /// <summary>
    /// Checks the normal attack.
    /// </summary>
    void CheckNormalAttack()
    {
        // Example: the sixth shot's completion finds the count at 6 and moves on to the band's
        // skill; before that, each completion waits, then fires Atk3 again.
        if (countNormalAttack < 6)
        {
            SetAnimation(idle, true, SKILL_USE.NormalAttack);
            // The lower the HP band, the shorter the pause between shots: 0.5, 0.35 or 0.2
            // seconds.
            switch (bossHP)
            {
                case BOSS_HP.HIGHTHP:
                    normalAttackDelay = 0.5f;
                    break;
                case BOSS_HP.NOMARHP:
                    normalAttackDelay = 0.35f;
                    break;
                case BOSS_HP.LOWHP:
                    normalAttackDelay = 0.2f;
                    break;
            }

            RunDelaySkill(normalAttackDelay);
        }
        else
        {
            countNormalAttack = 0;
            switch (bossHP)
            {
                case BOSS_HP.HIGHTHP:
                    SetAnimation(flyPre, false, SKILL_USE.None);
                    // The collider stays off for the whole flight and is turned back on in
                    // BossMove when the timer ends.
                    gameObject.GetComponent<Collider2D>().enabled = false;
                    move = true;
                    skilllatemove = skill1;
                    posMOVetoAttack = PosMove.transform.position;
                    break;
                case BOSS_HP.NOMARHP:
                    // Idles, then starts the wing chain through DelaySkill's Skill3 case, with
                    // countSkill3 at 0.
                    SetAnimation(idle, true, SKILL_USE.Skill3);
                    RunDelaySkill(delaySkill3);
                    break;
                case BOSS_HP.LOWHP:
                    SetAnimation(skill2Pre, false, SKILL_USE.Skill2);
                    break;
            }

        }

    }

    /// <summary>
    /// Checks the skill.
    /// </summary>
    void CheckSkill1()
    {
        // The first volley comes from BossMove and each volley's event raises the count, so the
        // skill plays AmoutShootSkill1 times (eight volleys), each rotated 12.5 degrees from the
        // one before.
        if (CountDelaySkill1 < AmoutShootSkill1)
        {
            radianShootSkill1 += 12.5f;
            skillUse = SKILL_USE.Skill1;
            RunDelaySkill(delaySkill1);
        }
        else
        {
            CountDelaySkill1 = 0;
            EndAction();

        }
    }


    /// <summary>
    /// Checks the skill2.
    /// </summary>
    void CheckSkill2()
    {
        // Same band split as DelaySkill's Skill2 case, except that LOWHP starts on skill3R and
        // sets the SKILL3 state.
        switch (bossHP)
        {
            case BOSS_HP.HIGHTHP:
                break;
            case BOSS_HP.NOMARHP:
                EndAction();
                break;
            case BOSS_HP.LOWHP:
                SetState(BOSS_STATE.SKILL3);
                SetAnimation(skill3R, false, SKILL_USE.Skill3);
                break;
        }

    }

    /// <summary>
    /// Checks the skill3.
    /// </summary>
    void CheckSkill3()
    {
        // Each wing shot is followed by an idle pause of delaySkill3 before DelaySkill picks the
        // next wing, until four waits have run.
        if (countSkill3 < 4)
        {
            SetState(BOSS_STATE.IDLE);
            SetAnimation(idle, true, SKILL_USE.Skill3);
            RunDelaySkill(delaySkill3);
        }
        else
        {
            countSkill3 = 0;
            // NOMARHP goes on to fly and start skill2, while LOWHP goes straight back to normal
            // attacks; HIGHTHP has no case here.
            switch (bossHP)
            {
                case BOSS_HP.NOMARHP:
                    SetState(BOSS_STATE.FLY);
                    SetAnimation(flyPre, false, SKILL_USE.None);
                    move = true;
                    skilllatemove = skill2On;
                    posMOVetoAttack = PosMove.transform.position;
                    break;
                case BOSS_HP.LOWHP:
                    GetActionFollowHpBoss();
                    break;
            }
        }
    }

    /// <summary>
    /// hit the specified dam and showLostHp.
    /// </summary>
    /// <param name="dam">Dam.</param>
    /// <param name="showLostHp">If set to <c>true</c> show lost hp.</param>
    public override bool Onhit(float dam, bool showLostHp = true)
    {
        return base.Onhit(dam, showLostHp);
    }

    /// <summary>
    ///  rotation of boss to direction of hero
    /// </summary>
    /// <param name="target">Target.</param>
    public override void RotateBossBySkillDirection(Vector3 target)
    {
        base.RotateBossBySkillDirection(target);
    }

    public void OnCollisionEnter2D(Collision2D target)
    {

        // While onskill4 is set, touching a wall ends the charge flag, and touching the player
        // deals dameSkill4 through HeroController.OnHit.
        if (target.gameObject.tag == "Wall" && onskill4)
        {
            Debug.LogError("done");
            onskill4 = false;
        }

        if (target.gameObject.tag == "Player" && onskill4)
        {
            target.gameObject.GetComponent<HeroController>().OnHit(dameSkill4,false);
        }
    }

    public void SetState(BOSS_STATE state)
    {
        // AnimationComplete reads statePresent to decide between the combat chain and the death
        // branch.
        statePresent = state;
    }
    #endregion
}
