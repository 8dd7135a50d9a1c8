/*
 * Drives one boss's fight loop from Spine animation callbacks. Start hooks the animation Event and
 * Complete handlers and, two seconds later, calls GetDecision. GetDecision picks the next skill
 * from the previous skill state and the current HP tier, loops idle, and starts a DoSkill
 * coroutine that waits a random delay, sets statePresent and plays the skill animation once. An
 * "onatk" event inside that animation fires the matching Executed method, which spawns pooled
 * bullets or areas; "oneffect" spawns cosmetic flashes; completion of the skill animation calls
 * GetDecision again. Skill 5 instead runs its own timed sequence and calls GetDecision at the end.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Spine.Unity;
using Spine;
using System;
using System.Collections.Generic;
using Event = Spine.Event;
using Object = System.Object;
using Random = UnityEngine.Random;

public class BossIcePhoenix : BossController
{
    /// <summary>
    /// Animation names in the Spine skeleton; HandleEvent and AnimationComplete compare against
    /// these same constants, so a renamed animation must be changed here.
    /// </summary>
    protected const string die = "die";
    protected const string hurt = "hurt";
    protected const string idle = "idle";
    protected const string run = "run";
    protected const string skill1 = "skill1";
    protected const string skill2 = "skill2";
    protected const string skill4 = "skill4";
    protected const string skill_L = "skill_L";
    protected const string skill_R = "skill_R";

    public GameObject skillEffect1;
    public GameObject skillEffect2;
    
    public GameObject Skill1Bullet;

    public GameObject Skill2Bullet;
    public float skill2Damage;
    public float skill2TimeAlive;
    public float Skill2Speed;
    public float skill2SplitDamage;
    public float Skill2SplitSpeed;

    public GameObject Skill3Bullet;
    public float Skill3DelayExplosion;
    /// <summary>
    /// Latest hero position taken by SaveSkill3DelayTargetPos; each skill 3 explosion lands
    /// wherever this points when it spawns.
    /// </summary>
    private Vector3 Skill3DelayTargetPos;

    public GameObject Skill4Bullet;
    public float Skill4Duration;

    public GameObject Skill5Bullet;
    public GameObject Skill5TargetWarningPrefabs;
    /// <summary>
    /// Holds the spawned warning marker so ExecutedSkill5 can despawn it before the strike.
    /// </summary>
    public GameObject Skill5TargetWarning;
    /// <summary>
    /// Aim point for the next skill 5 strike, set by GetRandomSkill5TargetPosition and read by
    /// ExecutedSkill5.
    /// </summary>
    public Vector3 Skill5TargetPosition;

    public override void Start()
    {
        BossAnimation = gameObject.GetComponent<SkeletonAnimation>();
        stateLive = STATE_LIFE.Live;
        // Handlers are attached before the first decision so no skill event or completion is
        // missed.
        BossAnimation.state.Event += HandleEvent;
        BossAnimation.state.Complete += AnimationComplete;

        statePresent = BOSS_STATE.IDLE;

        // The false argument keeps the delay on scaled time, so a timeScale pause also holds back
        // the first decision.
        DOVirtual.DelayedCall(2, delegate
        {
            GetDecision();
        }, false);
    }

    /// <summary>
    /// Turns toward the hero by up to 10 degrees each frame, except when the boss is dead or there
    /// is no hero.
    /// </summary>
    void Update()
    {
        if (GamePlayController.Instance.CurrentHero != null)
        {
            if (statePresent != BOSS_STATE.DIE)
            {
                this.RotateBossBySkillDirection(GamePlayController.Instance.CurrentHero.transform.position);
            }
        }
    }

    /// <summary>
    /// Transition table keyed on the skill just used. It never picks the same skill twice in a row,
    /// and the HP tier gates what is available: skill 5 only at low HP, skill 4 only below high HP.
    /// Integer Random.Range excludes its upper bound, so Range(0, 2) gives 0 or 1 and the delay
    /// Range(2, 7) waits 2 to 6 whole seconds.
    /// </summary>
    void GetDecision()
    {
        switch (statePresent)
        {
            case BOSS_STATE.IDLE:
                    // Each branch first loops idle so the boss has a resting animation during the
                    // coroutine's wait; the skill animation later replaces it on the same track.
                    SetAnimation(idle, true, SKILL_USE.Skill1);
                    StartCoroutine(DoSkill1(UnityEngine.Random.Range(2, 7)));
                break;
            case BOSS_STATE.SKILL1:
                if (bossHP == BOSS_HP.HIGHTHP)
                {
                    int choice = Random.Range(0, 2);
                    if (choice == 0)
                    {
                        {
                            SetAnimation(idle, true, SKILL_USE.Skill2);
                            StartCoroutine(DoSkill2(Random.Range(2, 7)));
                        }
                    }
                    else
                    {
                        {
                            SetAnimation(idle, true, SKILL_USE.Skill3);
                            StartCoroutine(DoSkill3(Random.Range(2, 7)));
                        }
                    }
                }
                else if (bossHP == BOSS_HP.NOMARHP)
                {
                    int choice = Random.Range(0, 3);
                    if (choice == 0)
                    {
                        SetAnimation(idle, true, SKILL_USE.Skill2);
                        StartCoroutine(DoSkill2(Random.Range(2, 7)));
                    }
                    else if (choice == 1)
                    {
                        SetAnimation(idle, true, SKILL_USE.Skill3);
                        StartCoroutine(DoSkill3(Random.Range(2, 7)));
                    }
                    else
                    {
                        SetAnimation(idle, true, SKILL_USE.Skill4);
                        StartCoroutine(DoSkill4(Random.Range(2, 7)));
                    }
                }
                else if (bossHP == BOSS_HP.LOWHP)
                {
                    int choice = Random.Range(0, 3);
                    if (choice == 0)
                    {
                        SetAnimation(idle, true, SKILL_USE.Skill5);
                        StartCoroutine(DoSkill5(Random.Range(2, 7)));
                    }
                    else if (choice == 1)
                    {
                        SetAnimation(idle, true, SKILL_USE.Skill3);
                        StartCoroutine(DoSkill3(Random.Range(2, 7)));
                    } 
                    else
                    {
                        SetAnimation(idle, true, SKILL_USE.Skill4);
                        StartCoroutine(DoSkill4(Random.Range(2, 7)));
                    }
                }
                break;
            case BOSS_STATE.SKILL2:
                if (bossHP == BOSS_HP.HIGHTHP)
                {
                    int choice = Random.Range(0, 2);
                    if (choice == 0)
                    {
                        SetAnimation(idle, true, SKILL_USE.Skill1);
                        StartCoroutine(DoSkill1(Random.Range(2, 7)));
                    }
                    else
                    {
                        SetAnimation(idle, true, SKILL_USE.Skill3);
                        StartCoroutine(DoSkill3(Random.Range(2, 7)));
                    }
                }
                else if (bossHP == BOSS_HP.NOMARHP)
                {
                    int choice = Random.Range(0, 2);
                    if (choice == 0)
                    {
                        SetAnimation(idle, true, SKILL_USE.Skill3);
                        StartCoroutine(DoSkill3(Random.Range(2, 7)));
                    }
                    else
                    {
                        SetAnimation(idle, true, SKILL_USE.Skill4);
                        StartCoroutine(DoSkill4(Random.Range(2, 7)));
                    }
                }
                else if (bossHP == BOSS_HP.LOWHP)
                {
                    int choice = Random.Range(0, 3);
                    if (choice == 0)
                    {
                        SetAnimation(idle, true, SKILL_USE.Skill5);
                        StartCoroutine(DoSkill5(Random.Range(2, 7)));
                    }
                    else if (choice == 1)
                    {
                        SetAnimation(idle, true, SKILL_USE.Skill3);
                        StartCoroutine(DoSkill3(Random.Range(2, 7)));
                    }
                    else
                    {
                        SetAnimation(idle, true, SKILL_USE.Skill4);
                        StartCoroutine(DoSkill4(Random.Range(2, 7)));
                    }
                }
                break;
            case BOSS_STATE.SKILL3:
                if (bossHP == BOSS_HP.HIGHTHP)
                {
                    int choice = Random.Range(0, 2);
                    if (choice == 0)
                    {
                        SetAnimation(idle, true, SKILL_USE.Skill1);
                        StartCoroutine(DoSkill1(Random.Range(2, 7)));
                    }
                    else
                    {
                        SetAnimation(idle, true, SKILL_USE.Skill2);
                        StartCoroutine(DoSkill2(Random.Range(2, 7)));
                    }
                }
                else if (bossHP == BOSS_HP.NOMARHP)
                {
                    int choice = Random.Range(0, 2);
                    if (choice == 0)
                    {
                        SetAnimation(idle, true, SKILL_USE.Skill2);
                        StartCoroutine(DoSkill2(Random.Range(2, 7)));
                    }
                    else
                    {
                        SetAnimation(idle, true, SKILL_USE.Skill4);
                        StartCoroutine(DoSkill4(Random.Range(2, 7)));
                    }
                }
                else if (bossHP == BOSS_HP.LOWHP)
                {
                    // Here choice is 0 or 1, so only skill 5 or skill 4 can follow skill 3 at low
                    // HP.
                    int choice = Random.Range(0, 2);
                    if (choice == 0)
                    {
                        SetAnimation(idle, true, SKILL_USE.Skill5);
                        StartCoroutine(DoSkill5(Random.Range(2, 7)));
                    }
                    else if (choice == 1)
                    {
                        SetAnimation(idle, true, SKILL_USE.Skill4);
                        StartCoroutine(DoSkill4(Random.Range(2, 7)));
                    }
                }
                break;
            case BOSS_STATE.SKILL4:
                if (bossHP == BOSS_HP.NOMARHP)
                {
                    int choice = Random.Range(0, 2);
                    if (choice == 0)
                    {
                        SetAnimation(idle, true, SKILL_USE.Skill2);
                        // After skill 4 the wait comes from Range(0, 3), so it lasts 0 to 2
                        // seconds instead of the 2 to 6 used elsewhere.
                        StartCoroutine(DoSkill2(Random.Range(0, 3)));
                    }
                    else
                    {
                        SetAnimation(idle, true, SKILL_USE.Skill3);
                        StartCoroutine(DoSkill3(Random.Range(0, 3)));
                    }
                }
                else if (bossHP == BOSS_HP.LOWHP)
                {
                    int choice = Random.Range(0, 2);
                    if (choice == 0)
                    {
                        SetAnimation(idle, true, SKILL_USE.Skill5);
                        StartCoroutine(DoSkill5(Random.Range(0, 3)));
                    }
                    else if (choice == 1)
                    {
                        SetAnimation(idle, true, SKILL_USE.Skill3);
                        StartCoroutine(DoSkill3(Random.Range(0, 3)));
                    }
                }
                break;
            case BOSS_STATE.SKILL5:
                if (bossHP == BOSS_HP.LOWHP)
                {
                    int choice = Random.Range(0, 2);
                    if (choice == 0)
                    {
                        SetAnimation(idle, true, SKILL_USE.Skill4);
                        StartCoroutine(DoSkill4(Random.Range(2, 7)));
                    }
                    else if (choice == 1)
                    {
                        SetAnimation(idle, true, SKILL_USE.Skill3);
                        StartCoroutine(DoSkill3(Random.Range(2, 7)));
                    }
                }
                break;
        }
    }

    #region Skill1 - bắn đạn phát nổ bốn phía  

    /// <summary>
    /// Waits first and then sets statePresent, so HandleEvent and AnimationComplete see SKILL1
    /// while skill1 plays.
    /// </summary>
    IEnumerator DoSkill1(float delay)
    {
        yield return new WaitForSeconds(delay);
        statePresent = BOSS_STATE.SKILL1;

        SetAnimation(skill1, false, SKILL_USE.Skill1);
    }

    /// <summary>
    /// Fires eight bullets from the e_skill2 bone. bulletAngle is raised before use, giving 0, 45,
    /// up to 315. Each Z rotation is a random 0 to 19 minus that angle, so directions step 45
    /// degrees clockwise with up to 19 degrees of jitter. Damage, lifetime and speed come from
    /// listBossSkills[0].
    /// </summary>
    void ExecutedSkill1()
    {
        var bulletPos = OnGetBoneByName("e_skill2");
        float bulletAngle = -45;
        for (int i = 0; i < 8; i++)
        {
            bulletAngle += 45;
            // Bone WorldX and WorldY are in skeleton space, so TransformPoint maps them through
            // the boss transform into world space.
            var bulletGO = SmartPool.Instance.Spawn(Skill1Bullet, this.transform.TransformPoint(bulletPos.WorldX, bulletPos.WorldY, 0),
                Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 20) - bulletAngle));
            var bullet = bulletGO.GetComponent<BulletNormal>();
            bullet.SetupBullet(listBossSkills[0].DamageEffect, listBossSkills[0].TimeAlive, listBossSkills[0].Speed);
        }
    }

    #endregion

    #region Skill2 - bắn đạn nổ bốn phía rồi 

    IEnumerator DoSkill2(float delay)
    {
        yield return new WaitForSeconds(delay);
        statePresent = BOSS_STATE.SKILL2;

        SetAnimation(skill2, false, SKILL_USE.Skill2);
    }

    /// <summary>
    /// Spawns one splitting bullet along the boss's current facing. Split damage is 60 percent and
    /// split speed 120 percent of listBossSkills[1]: damage 100 and speed 5 give 60 and 6.
    /// </summary>
    void ExecutedSkill2()
    {
        var bulletPos = OnGetBoneByName("e_skill2");
        var bulletGO = SmartPool.Instance.Spawn(Skill2Bullet,
            this.transform.TransformPoint(bulletPos.WorldX, bulletPos.WorldY, 0), this.transform.rotation);
        var bullet = bulletGO.GetComponent<Boss2BulletSkill2>();
        bullet.SetupBullet(listBossSkills[1].DamageEffect, listBossSkills[1].TimeAlive, listBossSkills[1].Speed, listBossSkills[1].DamageEffect * 0.6f,
            listBossSkills[1].Speed * 1.2f);
    }

    #endregion

    #region Skill3 - tạo nhiều vụ nổ

    /// <summary>
    /// Starts sampling the hero position before the wait, with a period 0.01 s shorter than the
    /// explosion spacing so a fresh snapshot exists before each explosion. The animation side is
    /// random; HandleEvent runs ExecutedSkill3 for either side while statePresent is SKILL3.
    /// </summary>
    IEnumerator DoSkill3(float delay)
    {
        this.InvokeRepeating("SaveSkill3DelayTargetPos", Skill3DelayExplosion - 0.01f, Skill3DelayExplosion - 0.01f);

        yield return new WaitForSeconds(delay);
        statePresent = BOSS_STATE.SKILL3;

        int index = UnityEngine.Random.Range(0, 2);
        if (index == 0)
        {
            SetAnimation(skill_L, false, SKILL_USE.Skill3);
        }
        else
        {
            SetAnimation(skill_R, false, SKILL_USE.Skill3);
        }
    }

    private void SaveSkill3DelayTargetPos()
    {
        if (GamePlayController.Instance.CurrentHero != null)
        {
            Skill3DelayTargetPos = GamePlayController.Instance.CurrentHero.gameObject.transform.position;
        }
    }

    /// <summary>
    /// Schedules seven explosions at 0, D, 2D up to 6D seconds, where D is Skill3DelayExplosion,
    /// each placed at the snapshot current when it fires, so later blasts trail the hero's path.
    /// With D = 0.5 they land from 0 to 3 s, snapshots come every 0.49 s, and sampling stops at 4
    /// s, one interval after the last blast.
    /// </summary>
    void ExecutedSkill3()
    {
        for (int i = 0; i < 7; i++)
        {
            DOVirtual.DelayedCall(Skill3DelayExplosion * i, () =>
            {
                var explosion = SmartPool.Instance.Spawn(Skill3Bullet, Skill3DelayTargetPos, Quaternion.identity);
                var explosionArea = explosion.GetComponent<Boss2BulletSkill3>();
                explosionArea.SetUpdate(listBossSkills[2].DamageEffect, listBossSkills[2].TimeAlive);
            }, false);
        }

        DOVirtual.DelayedCall(Skill3DelayExplosion * 8, () =>
        {
            this.CancelInvoke("SaveSkill3DelayTargetPos");
        }, false);
    }

    #endregion

    #region Skill4 - phun hơi lạnh làm chậm nhân vật

    IEnumerator DoSkill4(float delay)
    {
        yield return new WaitForSeconds(delay);
        statePresent = BOSS_STATE.SKILL4;

        SetAnimation(skill4, false, SKILL_USE.Skill4);
    }

    /// <summary>
    /// Spawns the cold air effect and parents it to the main camera at local zero so it stays
    /// centered on the view. It passes DamageEffect and Duration from listBossSkills[3] to the
    /// hero's OnSlowByPercent. The effect is despawned after Skill4Duration, which is set apart
    /// from the slow's own duration.
    /// </summary>
    void ExecutedSkill4()
    {
        GameObject coldAir = SmartPool.Instance.Spawn(Skill4Bullet, this.transform.position, Quaternion.identity);
        coldAir.transform.SetParent(SmoothCamera2D.instance.mainCamera.transform);
        coldAir.transform.localPosition = new Vector3(0, 0, 0);
        
        GamePlayController.Instance.CurrentHero.OnSlowByPercent(listBossSkills[3].DamageEffect, listBossSkills[3].Duration);

        DOVirtual.DelayedCall(Skill4Duration, () =>
        {
            SmartPool.Instance.Despawn(coldAir);
        }, false);
    }

    #endregion

    #region skill5 : mưa tên đánh spam lên những vị trí nhân vật vừa đứng 

    /// <summary>
    /// Five strikes one second apart, alternating skill_L and skill_R from a random starting side:
    /// index 0 plays L, R, L, R, L. Each step first picks a new aim point and shows its warning,
    /// then the animation's onatk event triggers ExecutedSkill5. AnimationComplete does not
    /// continue the loop for skill 5, so the GetDecision after the last wait is what continues it.
    /// </summary>
    IEnumerator DoSkill5(float delay)
    {
        yield return new WaitForSeconds(delay);
        statePresent = BOSS_STATE.SKILL5;

        int index = UnityEngine.Random.Range(0, 2);
        GetRandomSkill5TargetPosition();
        if (index == 0)
        {
            SetAnimation(skill_L, false, SKILL_USE.Skill5);
        }
        else
        {
            SetAnimation(skill_R, false, SKILL_USE.Skill5);
        }

        // Each one second wait spaces the strikes; the next SetAnimation replaces whatever still
        // plays on track 0.
        yield return  new WaitForSeconds(1f);

        GetRandomSkill5TargetPosition();
        if (index == 0)
        {
            SetAnimation(skill_R, false, SKILL_USE.Skill5);
        }
        else
        {
            SetAnimation(skill_L, false, SKILL_USE.Skill5);
        }
        
        yield return  new WaitForSeconds(1f);

        GetRandomSkill5TargetPosition();
        if (index == 0)
        {
            SetAnimation(skill_L, false, SKILL_USE.Skill5);
        }
        else
        {
            SetAnimation(skill_R, false, SKILL_USE.Skill5);
        }
        
        yield return  new WaitForSeconds(1f);

        GetRandomSkill5TargetPosition();
        if (index == 0)
        {
            SetAnimation(skill_R, false, SKILL_USE.Skill5);
        }
        else
        {
            SetAnimation(skill_L, false, SKILL_USE.Skill5);
        }


        yield return new WaitForSeconds(1f);
        
        GetRandomSkill5TargetPosition();
        if (index == 0)
        {
            SetAnimation(skill_L, false, SKILL_USE.Skill5);
        }
        else
        {
            SetAnimation(skill_R, false, SKILL_USE.Skill5);
        }
        
        yield return new WaitForSeconds(1f);
        
        GetDecision();
    }

    /// <summary>
    /// Hides the warning first, then spawns the strike at Skill5TargetPosition with damage and
    /// lifetime from listBossSkills[4].
    /// </summary>
    void ExecutedSkill5()
    {
        OnHideSkill5TargetWarning();

        var skill5GO = SmartPool.Instance.Spawn(Skill5Bullet, Skill5TargetPosition, Quaternion.identity);
        var skill5S = skill5GO.GetComponent<Boss2BulletSkill3>();
        skill5S.SetUpdata(listBossSkills[4].DamageEffect, listBossSkills[4].TimeAlive, 0.3f);
    }

    /// <summary>
    /// Leads the hero: its position plus its velocity times a random 0 to 3. A hero at (2, 0)
    /// moving at (1, 0) with a roll of 1.5 gives an aim point of (3.5, 0). CurrentHero must be set.
    /// </summary>
    void GetRandomSkill5TargetPosition()
    {
        Skill5TargetPosition =
            GamePlayController.Instance.CurrentHero.gameObject.transform.position +
            GamePlayController.Instance.CurrentHero.VectorVelocity * UnityEngine.Random.Range(0f, 3f);
        OnShowSkill5TargetWarning();
    }

    #endregion

    /// <summary>
    /// Routes Spine events first by event name, then by animation name. skill_L and skill_R are
    /// shared by skills 3 and 5, so statePresent decides which Executed method runs. Events from
    /// animations not listed, such as idle, are ignored.
    /// </summary>
    private void HandleEvent(TrackEntry trackEntry, Event eventShoot)
    {
        switch (eventShoot.Data.Name)
        {
            case "onatk":
                    switch (trackEntry.animation.name)
                    {
                        case skill1:
                            // bắn đạn phát nổ bốn phía  
                            ExecutedSkill1();
                            break;
                        case skill2:
                            // bắn đạn nổ bốn phía rồi 
                            ExecutedSkill2();
                            break;
                        case skill_L:
                            // Bắn nhiều quả nổ cùng lúc
                            if (statePresent == BOSS_STATE.SKILL3)
                                ExecutedSkill3();
                            // mưa tên đánh spam lên những vị trí nhân vật vừa đứng
                            if (statePresent == BOSS_STATE.SKILL5)
                                ExecutedSkill5();
                            break;
                        case skill_R:
                            // Bắn nhiều quả nổ cùng lúc
                            if (statePresent == BOSS_STATE.SKILL3)
                                ExecutedSkill3();
                            
                            // mưa tên đánh spam lên những vị trí nhân vật vừa đứng
                            if (statePresent == BOSS_STATE.SKILL5)
                                ExecutedSkill5();
                            break;
                        case skill4:
                            // Phun ra làn hơi lạnh giảm tốc
                            ExecutedSkill4();
                            break;
                    }

                break;

            // Visual-only flashes: skill1 and skill2 both use skillEffect1 at the e_skill2 bone,
            // while the side animations use skillEffect2 at their own bone.
            case "oneffect":
                switch (trackEntry.animation.name)
                {
                    case skill1:
                        // bắn đạn phát nổ bốn phía  
                        OnShowSkillEffect1();
                        break;
                    case skill2:
                        // bắn đạn nổ bốn phía rồi 
                        OnShowSkillEffect1();
                        break;
                    case skill_L:
                        OnShowSkillEffectL();
                        break;
                    case skill_R:
                        OnShowSkillEffectR();
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Complete also fires on each loop of the looping idle, which is why only skill animations are
    /// matched. Side animations continue the loop only for skill 3, because skill 5's coroutine
    /// drives its own timing.
    /// </summary>
    private void AnimationComplete(TrackEntry trackEntry)
    {
        if (statePresent != BOSS_STATE.DIE)
        {
            switch (trackEntry.animation.name)
            {
                case skill1:
                    GetDecision();
                    break;
                case skill2:
                    GetDecision();
                    break;
                case skill_R:
                case skill_L:
                    if (statePresent == BOSS_STATE.SKILL3)
                    {
                        GetDecision();
                    }
                    break;
                case skill4:
                    GetDecision();
                    break;
            }
        }
        else
        {
            // Die
            this.BossAnimation.gameObject.GetComponent<MeshRenderer>().sortingLayerName = "Enemy";
            // Once dead, the completing animation, normally die, restores the Enemy sorting layer
            // and reports the end: to the camp set by SetupBossCamp in campaign mode, or to the
            // victory coroutine in astrology mode.
            if (GlobalData.ModeGame == MODE_GAME.CAMPAIGN)
            {
                this.bossCamp.OnBossDie();
            }
            else if (GlobalData.ModeGame == MODE_GAME.ASTROLOGY)
            {
                StartCoroutine(GamePlayController.Instance.OnVictory());
            }
        }
    }

    /// <summary>
    /// Records skillUsing in skillUse and replaces whatever plays on track 0. If delayAction is
    /// given, it runs at once, without waiting for the animation.
    /// </summary>
    private void SetAnimation(string animName, bool Looping, SKILL_USE skillUsing, Action delayAction = null)
    {
        skillUse = skillUsing;
        BossAnimation.state.SetAnimation(0, animName, Looping);

        if (delayAction != null)
            delayAction();
    }

    void OnShowSkillEffect1()
    {
        var bulletPos = OnGetBoneByName("e_skill2");
        // FindBone gives null for a missing bone, and then the flash is skipped.
        if (bulletPos != null)
        {
            SmartPool.Instance.Spawn(skillEffect1, this.transform.TransformPoint(bulletPos.WorldX, bulletPos.WorldY, 0),
                Quaternion.identity);
        }
    } 
    
    void OnShowSkillEffectL()
    {
        var bulletPos = OnGetBoneByName("e_skill_L");
        if (bulletPos != null)
        {
            SmartPool.Instance.Spawn(skillEffect2, this.transform.TransformPoint(bulletPos.WorldX, bulletPos.WorldY, 0),
                Quaternion.identity);
        }
    } 
    
    void OnShowSkillEffectR()
    {
        var bulletPos = OnGetBoneByName("e_skill_R");
        if (bulletPos != null)
        {
            SmartPool.Instance.Spawn(skillEffect2, this.transform.TransformPoint(bulletPos.WorldX, bulletPos.WorldY, 0),
                Quaternion.identity);
        }
    }
    
    void OnShowSkill5TargetWarning()
    {
        Skill5TargetWarning = SmartPool.Instance.Spawn(Skill5TargetWarningPrefabs, Skill5TargetPosition,
            Quaternion.identity);
    }

    void OnHideSkill5TargetWarning()
    {
        SmartPool.Instance.Despawn(Skill5TargetWarning);
    }
    
    /// <summary>
    /// Extends the base death. After stopping coroutines it marks DIE, which halts the rotation in
    /// Update and makes AnimationComplete treat the next completion as the death. It also disables
    /// the collider so no further hits register, and plays die once.
    /// </summary>
    public override void OnDie()
    {
        base.OnDie();
        StopAllCoroutines();
        statePresent = BOSS_STATE.DIE;
        GetComponent<Collider2D>().enabled = false;
        SetAnimation(die, false, SKILL_USE.None);

    }
}
