/*
 * Runs one hero's Spine body animation and combat. A skill request, from the player or auto-cast,
 * checks mana and CanDoSkill, spends the mana, spawns a hand effect, locks joystick input and
 * starts a skill animation. The projectile is spawned later, when the animation fires its "onatk"
 * event; the current hero state chooses which projectile. When an animation completes, the hero
 * goes back to run or idle and the input locks are released, or game-level death and spawn
 * handling takes over. targetPos carries the skill1 aim from the cast to that later event.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class InvokerController : HeroController
{
    /// <summary>
    /// Skill1 aim point. OnSkill1 or OnAutoCastSkill1 writes it, and ExecuteSkill1 reads it when
    /// the "onatk" event arrives, so it must be set before the skill1 animation starts.
    /// </summary>
    private Vector3 targetPos = new Vector3();

    #region Animation Name

    /// <summary>
    /// OnAnimationComplete compares these against the finished track's animation name, so they must
    /// match the animation names in the skeleton data exactly.
    /// </summary>
    private const string Animation_Idle = "idle";
    private const string Animation_Attack = "atk";
    private const string Animation_Run = "run";
    private const string Animation_Dash = "dash";
    private const string Animation_Hurt = "hurt";
    private const string Animation_Die = "die";
    private const string Animation_Fall = "fall";
    private const string Animation_Skill1 = "skill1";
    private const string Animation_Skill2 = "skill2";
    private const string Animation_Skill3 = "skill3";
    private const string Animation_Spawn = "income";
    public GameObject skillEffect;
    #endregion

    [SerializeField] protected GameObject _bullet;
    [SerializeField] protected GameObject _bulletSkill1;
    [SerializeField] protected GameObject _bulletSkill2;
    [SerializeField] protected GameObject _bulletSkill3;
    protected override void Start()
    {
        base.Start();
        // Only normal-attack bullets are preloaded, five of them; skill bullets and effects are
        // pooled on first spawn.
        SmartPool.Instance.Preload(this._bullet, 5);
    }
    public override void OnShowSkillDrag(SkillID SkillID,bool active)
    {
        Spell_Drag.SetActive(active);
        HideRegion();
        // The indicator scale is the skill Range divided by 5, so a range of 10 gives scale 2 on x
        // and y, with z scale 0.
        Spell_DragScale = heroUsingModel.GetSkillModelDataById(SkillID).Range / 5f;

        Spell_Drag.transform.localScale = new Vector3(Spell_DragScale, Spell_DragScale, 0);

        // The normal attack region is hidden while the drag indicator is shown and allowed again
        // once it is hidden.
        canShowRegion_Attack = !active;
    }

    public override void OnShowSkillDirection(SkillID SkillID,bool active)
    {
    }

    public override void OnKnockBackStart()
    {
        // Releases the joystick lock and the seek-zone skill flag that a cast or attack holds,
        // because a knockback can interrupt them before their own completion handling runs.
        ignoreJoystick = false;
        seekZoneController._isUsingSkill = false;
    }


    public override void OnKnockBackEnd()
    {
        base.OnKnockBackEnd();

        if (!IsOnMove)
        {
            OnSetHeroAnimation(HERO_STATE.idle, true);
        }
        else
        {
            OnSetHeroAnimation(HERO_STATE.run, true);
        }
    }

    public override void OnAttack()
    {
        // Does nothing while an attack is already playing; repeated attacks come from
        // OnAnimationComplete when auto attack is on.
        if (!CanDoSkill()) return;
        if (heroState != HERO_STATE.attack)
        {
            OnSetHeroAnimation(HERO_STATE.attack, false);
        }
    }

    /// <summary>
    /// Returns true only when the skill actually started; any other skill id returns false.
    /// </summary>
    public override bool OnSkill(SkillID skillID)
    {
        switch (skillID)
        {
            case SkillID.InvokerSkill1: return OnSkill1();
            case SkillID.InvokerSkill2: return OnSkill2();
            case SkillID.InvokerSkill3: return OnSkill3();
            default: return false;
        }
    }

    public override bool OnAutoCastSkill(SkillID skillID)
    {
        switch (skillID)
        {
            case SkillID.InvokerSkill1: return OnAutoCastSkill1();
            case SkillID.InvokerSkill2: return OnAutoCastSkill2();
            case SkillID.InvokerSkill3: return OnAutoCastSkill3();
            default: return false;
        }
    }

    public bool OnSkill1()
    {
        var skill = heroUsingModel.GetSkillModelDataById(SkillID.InvokerSkill1);

        // Mana and CanDoSkill are both checked before any side effect, so a failed cast changes
        // nothing and returns false. Damage is not dealt here: it waits for the "onatk" event of
        // the skill1 animation.
        if (currentHeroParameter.Mana >= skill.ManaCost && CanDoSkill())
        {
            ShowSkillEffect();
            AddCurrentMana(-skill.ManaCost);

            ignoreJoystick = true;
            // The drag target is copied now because it can move before the animation event spawns
            // the bullet.
            targetPos = Spell_DragTarget.position;
            OnSetHeroAnimation(HERO_STATE.skill1, false);

            return true;
        }

        return false;
    }

    public bool OnSkill2()
    {
        var skill = heroUsingModel.GetSkillModelDataById(SkillID.InvokerSkill2);

        if (currentHeroParameter.Mana >= skill.ManaCost && CanDoSkill())
        {
            ShowSkillEffect();
            AddCurrentMana(-skill.ManaCost);

            ignoreJoystick = true;

            OnSetHeroAnimation(HERO_STATE.skill2, false);

            return true;
        }

        return false;
    }

    public bool OnSkill3()
    {
        var skill = heroUsingModel.GetSkillModelDataById(SkillID.InvokerSkill3);

        if (currentHeroParameter.Mana >= skill.ManaCost && CanDoSkill())
        {
            ShowSkillEffect();
            AddCurrentMana(-skill.ManaCost);

            ignoreJoystick = true;

            OnSetHeroAnimation(HERO_STATE.skill3, false);

            return true;
        }

        return false;
    }

    public bool OnAutoCastSkill1()
    {
        Debug.Log("OnAutoCastSkill1");
        var skill = heroUsingModel.GetSkillModelDataById(SkillID.InvokerSkill1);

        if (currentHeroParameter.Mana >= skill.ManaCost && CanDoSkill())
        {
            ShowSkillEffect();
            AddCurrentMana(-skill.ManaCost);

            ignoreJoystick = true;
            // A result with x equal to infinity means no target was found. The fallback is Range
            // units along the hero's up axis, e.g. hero at (0,0), up (0,1) and range 5 give (0,5).
            targetPos = OnGetClosestTarget();
            if (targetPos.x == Mathf.Infinity)
            {
                targetPos = this.gameObject.transform.position + this.gameObject.transform.up * skill.Range;
            }

            OnSetHeroAnimation(HERO_STATE.skill1, false);

            return true;
        }

        return false;
    }
    private void ShowSkillEffect()
    {
        // The right-hand bone's skeleton position is converted to world space through the hero
        // transform. Parenting then makes the effect move with the hero.
        var bone = OnGetBoneByName("hand_R");
        GameObject effect = SmartPool.Instance.Spawn(skillEffect, transform.TransformPoint(bone.WorldX, bone.WorldY, 0), Quaternion.identity);
        effect.transform.parent = this.gameObject.transform;
    }
    public bool OnAutoCastSkill2()
    {
        var skill = heroUsingModel.GetSkillModelDataById(SkillID.InvokerSkill2);

        if (currentHeroParameter.Mana >= skill.ManaCost && CanDoSkill())
        {
            ShowSkillEffect();
            AddCurrentMana(-skill.ManaCost);

            ignoreJoystick = true;


            OnSetHeroAnimation(HERO_STATE.skill2, false);

            return true;
        }

        return false;
    }

    public bool OnAutoCastSkill3()
    {
        var skill = heroUsingModel.GetSkillModelDataById(SkillID.InvokerSkill3);

        if (currentHeroParameter.Mana >= skill.ManaCost && CanDoSkill())
        {
            ShowSkillEffect();
            AddCurrentMana(-skill.ManaCost);

            ignoreJoystick = true;

            OnSetHeroAnimation(HERO_STATE.skill3, false);

            return true;
        }

        return false;
    }

    protected override void OnHandleEventBody(TrackEntry trackEntry, Spine.Event e)
    {
        // Only "onatk" spawns anything. If the state changed before the event fired, the default
        // case runs and the attack or skill produces no projectile.
        switch (e.Data.Name)
        {
            case "onatk":
                switch (heroState)
                {
                    case HERO_STATE.attack:
                        ExecuteAttack();
                        break;
                    case HERO_STATE.skill1:
                        ExecuteSkill1();
                        break;
                    case HERO_STATE.skill2:
                        ExecuteSkill2();
                        break;
                    case HERO_STATE.skill3:
                        ExecuteSkill3();
                        break;
                    default:
                        break;
                }
                break;
            default:
                break;
        }
    }

    protected override void OnAnimationComplete(TrackEntry trackEntry)
    {
        switch (trackEntry.Animation.Name)
        {
            case Animation_Attack:
                // An active item is switched each time an attack animation finishes.
                if (activeItem != null)
                {
                    OnActiveSwitch();
                }
                // heroState is still attack at this point, so OnSetHeroAnimation takes its replay
                // branch and the attack loops without a state change. The joystick lock is
                // released only when auto attack is off.
                if (BtnAttack.Instance.isAutoAttack)
                {
                    OnSetHeroAnimation(HERO_STATE.attack, false);
                }
                else
                {
                    if (IsOnMove)
                    {
                        OnSetHeroAnimation(HERO_STATE.run, true);
                    }
                    else
                    {
                        OnSetHeroAnimation(HERO_STATE.idle, true);
                    }
                    ignoreJoystick = false;
                    seekZoneController._isUsingSkill = false;
                }

                break;
            case Animation_Skill1:
                if (IsOnMove)
                {
                    OnSetHeroAnimation(HERO_STATE.run, true);
                }
                else
                {
                    OnSetHeroAnimation(HERO_STATE.idle, true);
                }
                ignoreJoystick = false;
                seekZoneController._isUsingSkill = false;
                // Of the three skills, only skill1 completion calls OnFinishCastSkill.
                OnFinishCastSkill();
                break;

            case Animation_Skill2:
                if (IsOnMove)
                {
                    OnSetHeroAnimation(HERO_STATE.run, true);
                }
                else
                {
                    OnSetHeroAnimation(HERO_STATE.idle, true);
                }
                ignoreJoystick = false;
                seekZoneController._isUsingSkill = false;
                break;
            case Animation_Skill3:
                if (IsOnMove)
                {
                    OnSetHeroAnimation(HERO_STATE.run, true);
                }
                else
                {
                    OnSetHeroAnimation(HERO_STATE.idle, true);
                }
                ignoreJoystick = false;
                seekZoneController._isUsingSkill = false;
                break;
            case Animation_Hurt:
                if (IsOnMove)
                {
                    OnSetHeroAnimation(HERO_STATE.run, true);
                }
                else
                {
                    OnSetHeroAnimation(HERO_STATE.idle, true);
                }

                break;
            case Animation_Die:
                GamePlayController.Instance.OnCurrentHeroDie();
                break;
            case Animation_Spawn:
                UIGamePlayController.Instance.OnShowAllControllButton();
                // heroState is moved off income first because OnSetHeroAnimation ignores every
                // request while income is set; since run differs from idle, the idle animation
                // then plays.
                heroState = HERO_STATE.run;
                OnSetHeroAnimation(HERO_STATE.idle, true);
                break;
            case Animation_Fall:
                // This sets die directly instead of going through OnSetHeroAnimation, so the die
                // animation does not play after a fall.
                currentHeroParameter.Hp = 0;
                heroState = HERO_STATE.die;
                GamePlayController.Instance.OnCurrentHeroDieInAbyss();
                break;
        }

    }
    public override void OnSetHeroAnimation(HERO_STATE state, bool loop)
    {
        // Changes state only when the requested state is new and the hero is neither dead nor
        // spawning. Die and income therefore stick until a reborn request.
        if (heroState != state && heroState != HERO_STATE.die && heroState != HERO_STATE.income)
        {
            switch (state)
            {
                case HERO_STATE.idle:
                    OnPlayAnimationBody(Animation_Idle, true, true);
                    IsOnMove = false;
                    break;
                case HERO_STATE.attack:
                    OnPlayAnimationBody(Animation_Attack, false, true);
                    break;
                case HERO_STATE.run:
                    OnPlayAnimationBody(Animation_Run, true, true);
                    IsOnMove = true;
                    break;
                case HERO_STATE.skill1:
                    OnPlayAnimationBody(Animation_Skill1, false, true);
                    break;
                case HERO_STATE.skill2:
                    OnPlayAnimationBody(Animation_Skill2, false, true);
                    break;
                case HERO_STATE.skill3:
                    OnPlayAnimationBody(Animation_Skill3, false, true);
                    break;
                case HERO_STATE.dash:
                    OnPlayAnimationBody(Animation_Dash, false, true);
                    break;
                case HERO_STATE.fall:
                    OnPlayAnimationBody(Animation_Fall, false, true);
                    break;
                case HERO_STATE.knockBack:
                    // Knockback loops the hurt animation. A plain hurt plays once, and only when
                    // CanDoSkill allows it.
                    OnPlayAnimationBody(Animation_Hurt, true, true);
                    break;
                case HERO_STATE.hurt:
                    // Returning here skips the heroState update, so a refused hurt leaves the
                    // current state in place.
                    if (!CanDoSkill()) return;
                    OnPlayAnimationBody(Animation_Hurt, false, true);
                    break;
                case HERO_STATE.die:
                    OnPlayAnimationBody(Animation_Die, false, true);
                    break;
                case HERO_STATE.income:
                    OnPlayAnimationBody(Animation_Spawn, true, true);
                    IsOnMove = false;
                    break;


            }
            heroState = state;
        }
        else if (state == HERO_STATE.attack && heroState != HERO_STATE.die)
        {
            // Replays the attack when the hero is already in the attack state, or while spawning;
            // this is the path that lets auto attack loop.
            OnPlayAnimationBody(Animation_Attack, false, true);
        }
        else if (state == HERO_STATE.reborn)
        {
            // Reached only when the first branch was skipped, for example while dead. Spawn plays
            // once, and its completion returns the hero to idle through the Animation_Spawn case.
            heroState = HERO_STATE.income;
            OnPlayAnimationBody(Animation_Spawn, false, true);
        }


    }

    private void ExecuteAttack()
    {
        var bullet = SmartPool.Instance.Spawn(this._bullet, pointShoot.position, transform.rotation);

        bullet.GetComponent<NormalHeroBullet>().SetupBullet(GetDame(), 1,
            this.heroUsingModel.heroParameter.BulletSpeed, false);
    }

    private void ExecuteSkill1()
    {
        var skill = heroUsingModel.GetSkillModelDataById(SkillID.InvokerSkill1);
        // Unlike the other attacks, this bullet appears at the stored aim point instead of the
        // shoot point.
        var bullet = SmartPool.Instance.Spawn(this._bulletSkill1, targetPos, transform.rotation);
        bullet.GetComponentInChildren<BulletInvokerSkill1>().SetUpSkillData(skill);
    }

    private void ExecuteSkill2()
    {
        var skill = heroUsingModel.GetSkillModelDataById(SkillID.InvokerSkill2);

        // Eight bullets are spread at 45-degree steps from the hero's z rotation, offset by -45
        // down to -360. This makes a full ring whose last bullet faces the hero's own direction.
        for (int i = 0; i < 8; i++)
        {
            var bullet = SmartPool.Instance.Spawn(this._bulletSkill2, pointShoot.position, Quaternion.Euler(0, 0, transform.rotation.eulerAngles.z - 45 * (i + 1)));
            bullet.GetComponentInChildren<BulletInvokerSkill2>().SetUpSkillData(skill);
        }
    }
    private void ExecuteSkill3()
    {
        var skill = heroUsingModel.GetSkillModelDataById(SkillID.InvokerSkill3);
        var bullet = SmartPool.Instance.Spawn(this._bulletSkill3, this.gameObject.transform.position, transform.rotation);
        // Parented at local zero, so the skill3 object follows the hero.
        bullet.transform.SetParent(transform);
        bullet.transform.localPosition = Vector3.zero;
        bullet.GetComponentInChildren<BulletInvokerSkill3>().SetUpSkillData(skill);
    }
}
