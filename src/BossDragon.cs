/*
 * Drives a Spine-animated dragon boss through a looping attack cycle chosen by its HP tier. Spine
 * callbacks carry control: HandleEvent spawns pooled bullets on each "onatk" event, and
 * AnimationComplete picks the next clip, often through DelaySkill, which acts on whatever skillUse
 * holds once its wait ends. Update moves the boss each frame for the flight to PosMove (move,
 * countTime, skilllatemove) and for the run back home (callbackAction, posPresent). At high HP,
 * six head shots lead to a flight and repeated radial volleys. At normal HP they lead to four wing
 * shots, a flight and the child-object attack; at low HP, to that child attack and then five wing
 * shots, each path returning to the head shots.
 */
using UnityEngine;
using System.Collections;
using Spine;
using SmartPoolUtils;

public class BossDragon : BossController
{
    /// <summary>
    /// Pooled prefab for the radial volley; each ring spawns eight copies from the head bone,
    /// configured from listBossSkills[1].
    /// </summary>
    public GameObject BulletSkill1;
    /// <summary>
    /// Pooled wing-shot prefabs, spawned at the BoneSkill3L and BoneSkill3R bones for the skill3_l
    /// and skill3_r events respectively, both configured from listBossSkills[3].
    /// </summary>
    public GameObject BulletSkill2L;
    public GameObject BulletSkill2R;
    /// <summary>
    /// Head-shot prefab spawned once per onatk event of atk3, configured from listBossSkills[0].
    /// </summary>
    public GameObject bulletNormal;

    /// <summary>
    /// True while the charge in Skill4 runs; a Wall collision or the Skill4 branch of DelaySkill
    /// clears it, and while it is set, touching the Player deals dameSkill4.
    /// </summary>
    protected bool onskill4;
    /// <summary>
    /// First child of the boss, switched on for the looping skill4_on phase and off again when that
    /// phase ends or the boss dies.
    /// </summary>
    protected GameObject BUlletSkill2;

    /// <summary>
    /// Counts onatk events of the skill1 clip; CheckSkill1 replays skill1 until the count reaches
    /// AmoutShootSkill1 (8), then zeroes it.
    /// </summary>
    protected int CountDelaySkill1;
    protected int AmoutShootSkill1 = 8;
    /// <summary>
    /// Angle offset, in degrees as passed to Quaternion.Euler, added to every bullet of a ring;
    /// CheckSkill1 raises it by 12.5 per replay, so successive rings are turned relative to each
    /// other.
    /// </summary>
    protected float radianShootSkill1;

    /// <summary>
    /// Head shots fired since the last special move; CheckNormalAttack switches to the tier's
    /// special move at 6.
    /// </summary>
    protected int countNormalAttack;
    /// <summary>
    /// Wing shots started from DelaySkill; its values 1 to 4 pick skill3_r, skill3_l, skill3_r and
    /// skill3_l, and CheckSkill3 ends the sequence at 4.
    /// </summary>
    protected int countSkill3;

    protected float timeFireBreath = 5f;

    /// <summary>
    /// Spine clip names. The skill4 constants hold skill2_ clips and the skill2 constants hold
    /// skill4_ clips, so the Skill2 flow plays the skill4_ animations.
    /// </summary>
    private const string Atk1 = "atk1";
    private const string Atk2 = "atk2";
    private const string Atk3 = "atk3";
    private const string fly = "fly";
    private const string flyPre = "fly_pre";
    private const string hurt = "hurt";
    private const string idle = "idle";
    private const string idleFly = "idleFly";
    private const string skill1 = "skill1";
    private const string skill4on = "skill2_on";
    private const string die = "die";
    private const string skil4off = "skill2_end";
    private const string skill4Pre = "skill2_pre";
    private const string skill3 = "skill3";
    private const string skill3L = "skill3_l";
    private const string skill3R = "skill3_r";
    private const string run = "run";
    private const string skill2Pre = "skill4_pre";
    private const string skill2On = "skill4_on";
    private const string skill2off = "skill4_end";

    /// <summary>
    /// Bone names used as spawn points; BoneSkill3L reads the wing3_R2 bone and BoneSkill3R the
    /// wing3_L2 bone.
    /// </summary>
    private const string BoneHead = "head2";
    private const string BoneSkill3L = "wing3_R2";
    private const string BoneSkill3R = "wing3_L2";


    /// <summary>
    /// Home position recorded in Start; EndAction sends the boss back here, and CallbackAction
    /// finishes only on reaching it exactly.
    /// </summary>
    private Vector3 posPresent;
    /// <summary>
    /// Current movement target: PosMove's position during a flight, posPresent during the return.
    /// </summary>
    private Vector3 posMOVetoAttack;
    private Vector3 posSkill4;

    /// <summary>
    /// Set by EndAction; while true, CallbackAction walks the boss home each frame.
    /// </summary>
    private bool callbackAction;

    /// <summary>
    /// Clip to start when the flight ends, either skill1 or skill2On, read by BossMove.
    /// </summary>
    private string skilllatemove;
    /// <summary>
    /// Seconds left in the current flight; starts at 2 and is reset to 2 after each flight.
    /// </summary>
    private float countTime;
    /// <summary>
    /// Latches death so the Die branch of Update runs once.
    /// </summary>
    private bool isDIe;

    /// <summary>
    /// Flight target: the bossCamp object when one is assigned, otherwise the boss itself, in which
    /// case the flight target is wherever the boss stands at takeoff.
    /// </summary>
    public GameObject PosMove
    {
        get { return (bossCamp != null) ? bossCamp.gameObject : gameObject; }
    }

    public override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        // Home position is taken from the scene placement at Start.
        posPresent = transform.position;
        base.Start();
        BossAnimation.enabled = true;
        // Both Spine callbacks drive the whole attack cycle; without these subscriptions no bullet
        // fires and no clip follows another.
        BossAnimation.state.Event += HandleEvent;
        BossAnimation.state.Complete += AnimationComplete;

        // The child-object attack relies on child index 0 of this transform.
        BUlletSkill2 = gameObject.transform.GetChild(0).gameObject;
        // Starts the first head-shot loop; countTime primes the first flight at 2 seconds.
        GetActionFollowHpBoss();
        countTime = 2;
    }

    private void Update()
    {
        if (stateLive == STATE_LIFE.None)
        {
            return;
        }
        if (isDIe)
        {
            return;
        }
        // Only a strictly negative hp triggers death here; hp of exactly 0 leaves the boss alive.
        if (hp < 0)
        {
            stateLive = STATE_LIFE.Die;
        }
        switch (stateLive)
        {
            case STATE_LIFE.Live:

                // Faces the hero except during flights and return trips, which clear lookTarget
                // and steer toward their own targets.
                if (lookTarget == true)
                {
                    RotateBossBySkillDirection(GamePlayController.Instance.CurrentHero.transform.position);
                }

                BossMove();
                CallbackAction();
                break;
            case STATE_LIFE.Die:
                // StopAllCoroutines cancels any pending DelaySkill so no attack restarts, and the
                // collider is disabled so the boss takes no more hits. The end-of-fight step runs
                // later, in AnimationComplete, when the die clip ends.
                isDIe = true;
                BUlletSkill2.gameObject.SetActive(false);
                SetAnimation(die, false, SKILL_USE.None);
                stateLive = STATE_LIFE.None;
                StopAllCoroutines();
                statePresent = BOSS_STATE.DIE;
                GetComponent<Collider2D>().enabled = false;
                BossAnimation.gameObject.GetComponent<MeshRenderer>().sortingLayerName = "GroundTop";
                // ShowReview goes from 0 to 1 on a boss kill; any other value is left alone.
                if (DataManager.Instance.ShowReview == 0)
                {
                    DataManager.Instance.ShowReview = 1;
                }
                break;
        }
    }

    /// <summary>
    /// All three HP tiers start the same atk3 head-shot loop, and SetState records ATK.
    /// </summary>
    public void GetActionFollowHpBoss()
    {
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
    /// Fires a ring of eight bullets from the head bone. bulletAngle steps through 0, 45, ..., 315
    /// before each spawn, so with radian 25 the z rotations are 25, -20, -65, ..., -290: a full
    /// circle turned by radian.
    /// </summary>
    public void CallSkill1(float radian)
    {
        float bulletAngle = -45;
        Spine.Bone bone = OnGetBoneByName(BoneHead);
        for (int i = 0; i < 8; i++)
        {
            bulletAngle += 45f;
            SmartPool.Instance.Spawn(BulletSkill1.gameObject,
                transform.TransformPoint(bone.WorldX, bone.WorldY, 0), Quaternion.Euler(0f, 0f, radian - bulletAngle))
      .GetComponent<BossBullet>().SetupBullet(listBossSkills[1].DamageEffect, listBossSkills[1].TimeAlive,
          listBossSkills[1].Speed);
        }
    }

    /// <summary>
    /// Charge: while onskill4 is set, steps toward the hero at ten times speed each frame.
    /// MoveTowards lands exactly on its target, so the equality check ends the charge with
    /// EndAction once the boss reaches the hero's current position.
    /// </summary>
    private void Skill4()
    {
        if (onskill4)
        {
            RotateBossBySkillDirection(GamePlayController.Instance.CurrentHero.transform.position);
            transform.position = Vector3.MoveTowards(transform.position,
                    GamePlayController.Instance.CurrentHero.transform.position, Time.deltaTime * speed * 10);
            if (transform.position == GamePlayController.Instance.CurrentHero.transform.position)
            {
                EndAction();
                onskill4 = false;
            }
        }
    }

    /// <summary>
    /// Flight phase: for countTime seconds (2), the boss moves toward posMOVetoAttack at speed
    /// while facing PosMove. Afterwards it re-enables the collider that was disabled at takeoff,
    /// starts the queued skill and hands facing back to the hero.
    /// </summary>
    private void BossMove()
    {
        if (move == true)
        {
            lookTarget = false;
            RotateBossBySkillDirection(PosMove.transform.position);
            transform.position = Vector3.MoveTowards(transform.position, posMOVetoAttack, Time.deltaTime * speed);
            countTime -= Time.deltaTime;
            if (countTime <= 0)
            {
                GetComponent<Collider2D>().enabled = true;
                // skilllatemove selects the skill; skill2On leads to the skill4_pre clip, which
                // AnimationComplete chains into the looping child-object phase.
                switch (skilllatemove)
                {
                    case BossDragon.skill1:

                        SetState(BOSS_STATE.SKILL1);

                        SetAnimation(BossDragon.skill1, false, SKILL_USE.None);
                        break;
                    case BossDragon.skill2On:

                        SetState(BOSS_STATE.SKILL2);

                        SetAnimation(BossDragon.skill2Pre, false, SKILL_USE.Skill2);
                        break;
                }
                lookTarget = true;
                move = false;
                countTime = 2;
            }
        }
    }

    /// <summary>
    /// skillUse is assigned before the clip starts and before delayAction runs, so a delay started
    /// from delayAction reads the new value.
    /// </summary>
    private void SetAnimation(string animName, bool Looping, SKILL_USE skillUsing, System.Action delayAction = null)
    {
        skillUse = skillUsing;
        BossAnimation.state.SetAnimation(0, animName, Looping);
        if (delayAction != null)
        {
            delayAction();
        }
    }

    /// <summary>
    /// Only onatk events fire bullets; the clip playing on the event's track picks the prefab, the
    /// spawn bone and the listBossSkills entry. Each spawn point is the bone's position converted
    /// to world space through the boss transform.
    /// </summary>
    private void HandleEvent(TrackEntry trackEntry, Spine.Event eventShoot)
    {
        switch (eventShoot.Data.Name)
        {
            case "onatk":
                switch (trackEntry.animation.name)
                {
                    case Atk3:
                        {
                            // Counted here, on the event, so CheckNormalAttack sees shots fired
                            // rather than clips played.
                            countNormalAttack++;
                            Spine.Bone bone = OnGetBoneByName(BoneHead);
                            SmartPool.Instance.Spawn(bulletNormal, transform.TransformPoint(bone.WorldX, bone.WorldY, 0),
                                transform.rotation)
                                .GetComponent<BulletNormal>().SetupBullet(listBossSkills[0].DamageEffect,
                                    listBossSkills[0].TimeAlive, listBossSkills[0].Speed);
                        }
                        break;
                    case skill1:
                        {
                            // One more ring per onatk event; the ring's offset only changes
                            // between clip plays, in CheckSkill1.
                            CountDelaySkill1++;
                            CallSkill1(radianShootSkill1);
                        }
                        break;
                    case skill3L:
                        {
                            Spine.Bone bone = OnGetBoneByName(BoneSkill3L);
                            SmartPool.Instance.Spawn(BulletSkill2L,
                              transform.TransformPoint(bone.WorldX, bone.WorldY, 0), transform.rotation).GetComponent
                              <BulletNormal>().SetupBullet(listBossSkills[3].DamageEffect, listBossSkills[3].TimeAlive,
                              listBossSkills[3].Speed);
                        }
                        break;
                    case skill3R:
                        {
                            Spine.Bone bone = OnGetBoneByName(BoneSkill3R);
                            SmartPool.Instance.Spawn(BulletSkill2R,
                              transform.TransformPoint(bone.WorldX, bone.WorldY, 0), transform.rotation).GetComponent
                              <BulletNormal>().SetupBullet(listBossSkills[3].DamageEffect, listBossSkills[3].TimeAlive,
                              listBossSkills[3].Speed);
                        }
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Decides the next step whenever a clip ends. While the boss lives, each finished clip
    /// replays, chains to the next phase or ends the move; after death, the next completed clip
    /// triggers the mode's end-of-fight handling.
    /// </summary>
    private void AnimationComplete(TrackEntry trackEntry)
    {
        if (statePresent != BOSS_STATE.DIE)
        {
            switch (trackEntry.animation.name)
            {
                case Atk3:
                    {
                        CheckNormalAttack();
                    }
                    break;
                case hurt:
                    {
                        if (skillUse == SKILL_USE.Skill4)
                        {

                        }
                        else
                        {
                        }
                    }
                    break;
                case flyPre:
                    SetAnimation(fly, true, SKILL_USE.None);
                    break;
                case skill1:
                    {
                        CheckSkill1();
                    }
                    break;
                // End of the lead-in: loops skill4_on, shows the child object and, five seconds
                // later, lets DelaySkill close the phase according to the HP tier.
                case skill2Pre:
                    SetAnimation(skill2On, true, SKILL_USE.Skill2,
                        () => { RunDelaySkill(5); });
                    BUlletSkill2.gameObject.SetActive(true);
                    break;
                // The skill2_ clips chain from pre to the looping on clip, then to end.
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
                default:
                    break;
            }
        }
        else
        {
            // Only campaign and astrology modes react to the boss's death here.
            if (GlobalData.ModeGame == MODE_GAME.CAMPAIGN)
            {
                bossCamp.OnBossDie();
            }
            else if (GlobalData.ModeGame == MODE_GAME.ASTROLOGY)
            {
                StartCoroutine(GamePlayController.Instance.OnVictory());
            }
        }
    }

    private void RunDelaySkill(float time)
    {
        StartCoroutine(DelaySkill(time));
    }

    /// <summary>
    /// Waits, then acts on skillUse as it stands after the wait, not as it was when the wait began.
    /// Callers set skillUse right before starting the wait, so anything that changes skillUse in
    /// between changes the outcome.
    /// </summary>
    public IEnumerator DelaySkill(float delay)
    {
        yield return new WaitForSeconds(delay);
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
                // At HIGHTHP this branch takes no step and leaves the child object on.
                switch (bossHP)
                {
                    case BOSS_HP.HIGHTHP:
                        break;
                    case BOSS_HP.NOMARHP:
                        BUlletSkill2.gameObject.SetActive(false);
                        EndAction();
                        break;
                    case BOSS_HP.LOWHP:
                        BUlletSkill2.gameObject.SetActive(false);
                        SetAnimation(skill3L, false, SKILL_USE.Skill3);
                        break;
                }
                break;
            case SKILL_USE.Skill3:
                // Incremented before the switch, so the first wait plays skill3_r; values above 4
                // match no case.
                countSkill3++;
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
    /// Return trip set up by EndAction: moves toward posMOVetoAttack, which EndAction set to
    /// posPresent. Once exactly there, the boss waits 2 seconds through the EndAction branch of
    /// DelaySkill before restarting the head-shot loop.
    /// </summary>
    void CallbackAction()
    {
        if (callbackAction == true)
        {
            RotateBossBySkillDirection(posMOVetoAttack);
            transform.position = Vector3.MoveTowards(transform.position, posMOVetoAttack, Time.deltaTime * speed);
            if (transform.position == posPresent)
            {
                skillUse = SKILL_USE.EndAction;
                lookTarget = true;
                StartCoroutine(DelaySkill(2));
                callbackAction = false;
            }
        }
    }

    /// <summary>
    /// Ends a special move by starting the return home with the run clip; CallbackAction takes over
    /// on the following frames.
    /// </summary>
    private void EndAction()
    {
        callbackAction = true;
        posMOVetoAttack = posPresent;
        lookTarget = false;
        SetAnimation(run, true, SKILL_USE.None);
    }

    /// <summary>
    /// Under 6 shots, the boss idles for a tier delay (0.5, 0.35 or 0.2 seconds), then fires again
    /// through DelaySkill. At 6, it resets the count and starts the tier's special move.
    /// </summary>
    private void CheckNormalAttack()
    {
        if (countNormalAttack < 6)
        {
            SetAnimation(idle, true, SKILL_USE.NormalAttack);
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
                default:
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
                    // The collider stays off for the flight; BossMove enables it again when
                    // countTime runs out.
                    GetComponent<Collider2D>().enabled = false;
                    move = true;
                    skilllatemove = BossDragon.skill1;
                    posMOVetoAttack = PosMove.transform.position;
                    break;
                case BOSS_HP.NOMARHP:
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
    /// Example: after a first skill1 play with one onatk event, CountDelaySkill1 is 1, which is
    /// below 8, so the offset becomes 12.5 and skill1 plays again after delaySkill1.
    /// </summary>
    private void CheckSkill1()
    {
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
    /// Ends the child-object move by HP tier: normal HP returns home, and low HP starts the wing
    /// shots with skill3_r.
    /// </summary>
    private void CheckSkill2()
    {
        switch (bossHP)
        {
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
    /// Between wing shots the boss idles for delaySkill3. At low HP the sequence starts with
    /// skill3_l before countSkill3 moves, so it fires five shots; at normal HP it fires four. After
    /// the last shot, normal HP flies off to start the child-object move and low HP restarts the
    /// head shots.
    /// </summary>
    private void CheckSkill3()
    {
        if (countSkill3 < 4)
        {
            SetState(BOSS_STATE.IDLE);
            SetAnimation(idle, true, SKILL_USE.Skill3);
            RunDelaySkill(delaySkill3);
        }
        else
        {
            countSkill3 = 0;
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

    public override bool Onhit(float dam, bool showLostHp = true)
    {
        return base.Onhit(dam, showLostHp);
    }

    public override void RotateBossBySkillDirection(Vector3 target)
    {
        base.RotateBossBySkillDirection(target);
    }

    /// <summary>
    /// Collisions only matter during the charge: a Wall stops it by clearing onskill4, and the
    /// Player takes dameSkill4 with the second argument false.
    /// </summary>
    public void OnCollisionEnter2D(Collision2D target)
    {
        if(target.gameObject.tag == "Wall")
        {
            if (onskill4 == true)
            {
                Debug.LogError("done");
                onskill4 = false;
            }
        }
        if(target.gameObject.tag == "Player")
        {
            if (onskill4 == true)
            {
                target.gameObject.GetComponent<HeroController>().OnHit(dameSkill4, false);
            }
        }
    }

    public void SetState(BOSS_STATE state)
    {
        statePresent = state;
    }
}
