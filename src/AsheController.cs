/*
 * Runs one playable hero on top of HeroController. It turns skill presses and auto-cast requests
 * into mana checks, state changes and Spine animations, then spawns pooled bullets and effects
 * when an animation raises its "onatk" event. OnSkill and OnAutoCastSkill dispatch to per-skill
 * methods. Those methods deduct mana, lock the joystick and pick a HERO_STATE through
 * OnSetHeroAnimation; OnHandleEventBody later fires the matching Execute method, and
 * OnAnimationComplete returns the hero to run or idle and releases the casting flags. Timed buffs
 * (skills 1, 4, 5 and 8) keep a DOTween delayed call in a field, so recasting restarts the timer
 * instead of stacking. heroState, targetPos, the buff flags and the combo counter are shared
 * across all of these paths.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Spine;
using Spine.Unity;

/// <summary>
/// Controller for one hero; skills 1, 4, 5 and 8 are timed buffs, and the rest play a cast
/// animation whose "onatk" event fires the projectiles.
/// </summary>
public class AsheController : HeroController
{
    #region Animation
    /// <summary>
    /// These strings must equal animation names in the Spine skeleton, because OnHandleEventBody
    /// and OnAnimationComplete pick their branch by comparing the playing track's animation name
    /// against them.
    /// </summary>
    const string Animation_AsheSpawn = "income";
    const string Animation_AsheIdle = "idle";
    const string Animation_AsheAttack = "atk";
    const string Animation_AsheAttackCombo = "atk_combo";
    const string Animation_AsheRun = "run";
    const string Animation_AsheDash = "dash";
    const string Animation_AsheHurt = "hurt";
    const string Animation_AsheDie = "die";
    const string Animation_AsheStuned = "stun";
    const string Animation_AsheFall = "fall";
    const string Animation_AsheSkill1 = "skill1";
    const string Animation_AsheSkill2 = "skill2";
    const string Animation_AsheSkill3 = "skill3";
    const string Animation_AsheSkill4 = "skill4";
    const string Animation_AsheSkill5 = "skill5";
    const string Animation_AsheSkill6 = "skill6";
    const string Animation_AsheSkill7 = "skill7";
    const string Animation_AsheSkill8 = "skill8";
    const string Animation_AsheSkill9 = "skill9";
    /// <summary>
    /// Played by OnAnimationComplete once the skill9 animation ends, and kept looping while the
    /// skill 9 volley is still firing from its tweens.
    /// </summary>
    const string Animation_AsheSkill9Loop = "skill9_loop";
    #endregion
    /// <summary>
    /// Aim or spawn point shared between a cast and its later execution. OnSkill6 sets it from the
    /// drag target, OnAutoCastSkill6 sets it from the closest enemy, and ExecuteSkill1 overwrites
    /// it with a point ahead of the hero. Delayed callbacks read the field when they run, not when
    /// they are scheduled.
    /// </summary>
    private Vector3 targetPos = new Vector3();
    /// <summary>
    /// Holds the delayed calls that ExecuteSkill9 schedules, so KillAllDelayCall can stop a volley
    /// that is still running.
    /// </summary>
    private List<Tween> ListTweens = new List<Tween>();
    /// <summary>
    /// Buff timer handles. Each is non-null while its buff is active and is reset to null by its
    /// own completion callback, which is how a recast tells a refresh apart from a fresh start.
    /// </summary>
    Tween skill1Tween;
    Tween skill4Tween;
    Tween skill5Tween;
    Tween skill8Tween;
    /// <summary>
    /// Counts consecutive plain attacks made within one second of each other; OnSetHeroAnimation
    /// uses it to pick the combo animation.
    /// </summary>
    int countNomarlAttackCombo;
    /// <summary>
    /// Time.time of the most recent attack animation, used for the one-second combo window.
    /// </summary>
    float timeNomarlAttackCombo;
    /// <summary>
    /// These clips can be assigned in the inspector, but Start replaces them with clips loaded from
    /// the asset bundle.
    /// </summary>
    public AudioClip acAsheActiveSkill1;
    public AudioClip acAsheNormalAttack;
    public AudioClip acAsheSkill1Attack;
    public AudioClip acAsheSkill2;
    public AudioClip acAsheSkill3;

    /// <summary>
    /// Pooled prefabs for each projectile type; each Execute method spawns one of them at
    /// pointShoot.
    /// </summary>
    [SerializeField] protected GameObject _bullet;
    [SerializeField] protected GameObject _bulletSkill3;
    [SerializeField] protected GameObject _bulletCombo;
    [SerializeField] protected GameObject _bulletSkill6;
    [SerializeField] protected GameObject _bulletSkill9;
    [SerializeField] protected GameObject _bulletSkill8;
    [SerializeField] protected GameObject _bulletSkill7;
    /// <summary>
    /// skillEffect is the generic cast effect that ShowSkillEffect spawns for any state without its
    /// own case; the numbered fields are per-skill effects.
    /// </summary>
    public GameObject skillEffect;
    public GameObject skillEffect9;
    public GameObject skillEffect8;
    /// <summary>
    /// Live instance of the skill 8 effect, kept so the skill 8 timer or a recast can despawn it.
    /// </summary>
    public GameObject goSkillEffect8;
    public GameObject skillEffect6;
    public GameObject skillEffect5;
    /// <summary>
    /// showingSkillEffect4/5 are the pooled prefabs for the buff effects that follow a bone;
    /// goSkillEffect4/5 hold the live instances for later despawn.
    /// </summary>
    public GameObject showingSkillEffect5;
    public GameObject goSkillEffect5;
    public GameObject skillEffect4;
    public GameObject showingSkillEffect4;
    public GameObject goSkillEffect4;
    /// <summary>
    /// True while the skill 1 buff lasts. While it is set, attack events fire ExecuteSkill1 instead
    /// of the plain shot, and the attack animation skips the combo logic.
    /// </summary>
    bool isOnUsingSkill1;
    /// <summary>
    /// True while the skill 8 buff lasts; plain and combo attacks then spawn skill 8 bullets.
    /// </summary>
    bool isOnUsingSkill8;

    protected override void Start()
    {
        // Base setup runs first so that inherited state, such as the pool and models, exists
        // before this hero preloads anything.
        base.Start();
        // Warms the pool with 10 plain bullets, since plain attacks, skill 1, skill 2 and skill 9
        // all spawn from it. The skill 3 bullet needs only one instance.
        SmartPool.Instance.Preload(_bullet, 10);
        SmartPool.Instance.Preload(_bulletSkill3, 1);
        acAsheActiveSkill1 = AssetBundleController.Instance.LoadFromBundleSound("0_AsheActiveSkill1");
        acAsheNormalAttack = AssetBundleController.Instance.LoadFromBundleSound("0_AsheNormalAttack");
        acAsheSkill1Attack = AssetBundleController.Instance.LoadFromBundleSound("0_AsheSkill1Attack");
        acAsheSkill2 = AssetBundleController.Instance.LoadFromBundleSound("0_AsheSkill2");
        acAsheSkill3 = AssetBundleController.Instance.LoadFromBundleSound("0_AsheSkill3");

    }
    /// <summary>
    /// Shows or hides the drag indicator for a targeted skill, sized from the skill's range.
    /// </summary>
    public override void OnShowSkillDrag(SkillID SkillID, bool active)
    {
        Spell_Drag.SetActive(active);
        HideRegion();
        // Range is divided by 5 to get a uniform scale; for example, a Range of 10 gives a scale
        // of 2 on x and y. z is set to 0 for the flat sprite.
        Spell_DragScale = heroUsingModel.GetSkillModelDataById(SkillID).Range / 5;
        Spell_Drag.transform.localScale = new Vector3(Spell_DragScale, Spell_DragScale, 0);
        // The attack region stays hidden while the drag indicator is shown, and may show again
        // once it is hidden.
        canShowRegion_Attack = !active;

    }
    /// <summary>
    /// Shows or hides the direction arrow and picks its sprite per skill. For any skill ID not
    /// listed, the arrow keeps whatever sprite it had last.
    /// </summary>
    public override void OnShowSkillDirection(SkillID SkillID, bool active)
    {
        Spell_Direction.SetActive(active);
        HideRegion();
        if (active)
        {
            switch (SkillID)
            {
                // Skills 2 and 9 share sprite 0 and skill 3 uses sprite 1, so spriteSkillDirection
                // needs at least two entries.
                case global::SkillID.AsheSkill2:
                    Spell_Direction.GetComponent<SpriteRenderer>().sprite = spriteSkillDirection[0];
                    break;
                case global::SkillID.AsheSkill3:
                    Spell_Direction.GetComponent<SpriteRenderer>().sprite = spriteSkillDirection[1];
                    break;
                case global::SkillID.AsheSkill9:
                    Spell_Direction.GetComponent<SpriteRenderer>().sprite = spriteSkillDirection[0];
                    break;
            }
        }

    }
    /// <summary>
    /// A knockback cancels any pending cast: the joystick is released and the seek zone stops
    /// treating a skill as in use.
    /// </summary>
    public override void OnKnockBackStart()
    {
        ignoreJoystick = false;
        seekZoneController._isUsingSkill = false;
    }
    /// <summary>
    /// After the knockback, the hero returns to run or idle depending on whether it was moving.
    /// </summary>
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
    /// <summary>
    /// Starts the attack animation only when no attack is playing. Follow-up attacks in a chain
    /// come from OnAnimationComplete while auto-attack is on, not from this call.
    /// </summary>
    public override void OnAttack()
    {
        if (CanDoSkill())
        {
            if (heroState != HERO_STATE.attack)
            {
                OnSetHeroAnimation(HERO_STATE.attack, false);
            }
        }
    }
    /// <summary>
    /// Dispatches a manual skill press. Any ID outside this hero's nine skills returns false and
    /// changes no state.
    /// </summary>
    public override bool OnSkill(SkillID skillID)
    {
        switch (skillID)
        {
            case SkillID.AsheSkill1:
                return OnSkill1();
            case SkillID.AsheSkill2:
                return OnSkill2();
            case SkillID.AsheSkill3:
                return OnSkill3();
            case SkillID.AsheSkill4:
                return OnSkill4();
            case SkillID.AsheSkill5:
                return OnSkill5();
            case SkillID.AsheSkill6:
                return OnSkill6();
            case SkillID.AsheSkill7:
                return OnSkill7();
            case SkillID.AsheSkill8:
                return OnSkill8();
            case SkillID.AsheSkill9:
                return OnSkill9();
            default:
                return false;
        }
    }
    /// <summary>
    /// Buff skill with no animation of its own. It sets isOnUsingSkill1 for skill.Duration seconds,
    /// and during that time attack events fire the five-bullet spread of ExecuteSkill1.
    /// </summary>
    public bool OnSkill1()
    {
        var skill = heroUsingModel.GetSkillModelDataById(SkillID.AsheSkill1);
        if (currentHeroParameter.Mana >= skill.ManaCost && CanDoSkill())
        {
            isOnUsingSkill1 = true;
            UIGamePlayController.Instance.ActiveHighLightBtnAttack(true);
            // heroState is not changed here, so ShowSkillEffect falls through to its default case
            // and spawns the generic effect.
            ShowSkillEffect();
            AddCurrentMana(-skill.ManaCost);
            GamePlayController.Instance.OnShakeCmaera();
            UIGamePlayController.Instance.ShowBuffIcon(skill.Duration, DataManager.Instance.GamePlayResource.OnGetSkillBuffIcon(SkillID.AsheSkill1));
            
            // On a recast the running timer is killed without firing its callback, so the flag
            // stays set and the new timer starts the full duration over.
            if (skill1Tween != null)
                skill1Tween.Kill();
            skill1Tween = DOVirtual.DelayedCall(skill.Duration, () => {
                isOnUsingSkill1 = false;
                skill1Tween = null;
                UIGamePlayController.Instance.ActiveHighLightBtnAttack(false);
            });
            SoundController.Instance.PlaySound(acAsheActiveSkill1);

            // Restores normal joystick aiming for the attacks that come next.
            UIGamePlayController.Instance.joystick.IsRotation = false;
            return true;
        }
        else
        {
            // Failure path, shared by every skill method: not enough mana, or the current state
            // forbids casting. It clears the casting flags and calls OnFinishCastSkill so the UI
            // and seek zone do not stay waiting for a cast.
            ignoreJoystick = false;
            seekZoneController._isUsingSkill = false;
            OnFinishCastSkill();
            return false;
        }


    }
    /// <summary>
    /// Animation-driven skill. Mana is paid now, and the seven-bullet fan is fired later by
    /// ExecuteSkill2 when the skill2 animation raises "onatk".
    /// </summary>
    public bool OnSkill2()
    {
        var skillActive = heroUsingModel.GetSkillModelDataById(SkillID.AsheSkill2);
        if (currentHeroParameter.Mana >= skillActive.ManaCost && CanDoSkill())
        {
            AddCurrentMana(-skillActive.ManaCost);
            // The joystick stays locked until OnAnimationComplete for skill2 releases it.
            ignoreJoystick = true;
            OnSetHeroAnimation(HERO_STATE.skill2, false);
            ShowSkillEffect();
            return true;
        }
        else
        {
            ignoreJoystick = false;
            seekZoneController._isUsingSkill = false;
            OnFinishCastSkill();
            return false;
        }


    }
    /// <summary>
    /// Same flow as skill 2: the bullet comes from ExecuteSkill3 on the animation event, and the
    /// joystick unlocks when the animation completes.
    /// </summary>
    public bool OnSkill3()
    {
        var skillActive = heroUsingModel.GetSkillModelDataById(SkillID.AsheSkill3);
        if (currentHeroParameter.Mana >= skillActive.ManaCost && CanDoSkill())
        {
            AddCurrentMana(-skillActive.ManaCost);
            ignoreJoystick = true;
            OnSetHeroAnimation(HERO_STATE.skill3, false);
            ShowSkillEffect();
            return true;
        }
        else
        {
            ignoreJoystick = false;
            seekZoneController._isUsingSkill = false;
            OnFinishCastSkill();
            return false;
        }

    }
    /// <summary>
    /// Timed agility buff. Agi is added only on a fresh cast; a recast while the buff is active
    /// just restarts the timer and swaps the effect, so the bonus is applied once and removed once
    /// by the callback.
    /// </summary>
    public bool OnSkill4()
    {
        var skill = heroUsingModel.GetSkillModelDataById(SkillID.AsheSkill4);
        if (currentHeroParameter.Mana >= skill.ManaCost && CanDoSkill())
        {
            AddCurrentMana(-skill.ManaCost);
            GamePlayController.Instance.OnShakeCmaera();
            UIGamePlayController.Instance.ShowBuffIcon(skill.Duration, DataManager.Instance.GamePlayResource.OnGetSkillBuffIcon(SkillID.AsheSkill4));
            if (skill4Tween != null)
            {
                skill4Tween.Kill();
                // The effect from the previous cast is despawned here because a new one is spawned
                // below.
                SmartPool.Instance.Despawn(goSkillEffect4);
            }
            else
            {
                heroUsingModel.heroParameter.Agi += skill.AddParameter.Agi;
                // Move speed is refreshed from heroParameter.Speed after the Agi change.
                _movespeed = heroUsingModel.heroParameter.Speed;
            }
            // On expiry the buff reverses exactly what the first cast added, then refreshes move
            // speed and clears the handle.
            skill4Tween = DOVirtual.DelayedCall(skill.Duration, () =>
            {
                heroUsingModel.heroParameter.Agi -= skill.AddParameter.Agi;
                _movespeed = heroUsingModel.heroParameter.Speed;
                SmartPool.Instance.Despawn(goSkillEffect4);
                skill4Tween = null;
            });
            SoundController.Instance.PlaySound(acAsheActiveSkill1);

            // The visible buff effect follows the named skeleton bone through BoneFollower, so it
            // moves with the hero's animation.
            goSkillEffect4 = SmartPool.Instance.Spawn(showingSkillEffect4, Vector3.zero, Quaternion.identity);
            goSkillEffect4.GetComponent<BoneFollower>().skeletonRenderer = this.skeletonAnimation;
            goSkillEffect4.gameObject.GetComponent<BoneFollower>().SetBone("ashe_skill7");

            // heroState is set to skill4 only for the ShowSkillEffect call, which picks its sound
            // and effect by state. It is then forced to idle, whatever the state was before the
            // cast.
            heroState = HERO_STATE.skill4;
            ShowSkillEffect();
            heroState = HERO_STATE.idle;
            UIGamePlayController.Instance.joystick.IsRotation = false;
            return true;
        }
        else
        {
            ignoreJoystick = false;
            seekZoneController._isUsingSkill = false;
            OnFinishCastSkill();
            return false;
        }


    }
    /// <summary>
    /// Timed buff like skill 4, which also sets AddedDamage to skill.Damage for the duration and
    /// resets it to 0 on expiry. A recast overwrites AddedDamage with the same value rather than
    /// adding to it.
    /// </summary>
    public bool OnSkill5()
    {
        var skill = heroUsingModel.GetSkillModelDataById(SkillID.AsheSkill5);
        if (currentHeroParameter.Mana >= skill.ManaCost && CanDoSkill())
        {
            AddCurrentMana(-skill.ManaCost);
            GamePlayController.Instance.OnShakeCmaera();
            UIGamePlayController.Instance.ShowBuffIcon(skill.Duration, DataManager.Instance.GamePlayResource.OnGetSkillBuffIcon(SkillID.AsheSkill5));
            if (skill5Tween != null)
            {
                skill5Tween.Kill();
                SmartPool.Instance.Despawn(goSkillEffect5);
            }
            else
            {
                heroUsingModel.heroParameter.Agi += skill.AddParameter.Agi;
            }
            AddedDamage = skill.Damage;
            skill5Tween = DOVirtual.DelayedCall(skill.Duration, () =>
            {
                heroUsingModel.heroParameter.Agi -= skill.AddParameter.Agi;
                AddedDamage = 0;
                SmartPool.Instance.Despawn(goSkillEffect5);
                skill5Tween = null;
            });
            SoundController.Instance.PlaySound(acAsheActiveSkill1);

            goSkillEffect5 = SmartPool.Instance.Spawn(showingSkillEffect5, Vector3.zero, Quaternion.identity);
            goSkillEffect5.GetComponent<BoneFollower>().skeletonRenderer = skeletonAnimation;
            goSkillEffect5.gameObject.GetComponent<BoneFollower>().SetBone("ashe_skill8");
            // Temporary state so that ShowSkillEffect plays the skill 5 sound and effect; the hero
            // is left in idle afterwards.
            heroState = HERO_STATE.skill5;
            ShowSkillEffect();
            heroState = HERO_STATE.idle;
            UIGamePlayController.Instance.joystick.IsRotation = false;
            return true;
        }
        else
        {
            ignoreJoystick = false;
            seekZoneController._isUsingSkill = false;
            OnFinishCastSkill();
            return false;
        }


    }
    /// <summary>
    /// Targeted skill. The drag target's position is captured now, so ExecuteSkill6 spawns at the
    /// point chosen at cast time even if the indicator moves later.
    /// </summary>
    public bool OnSkill6()
    {
        var skillActive = heroUsingModel.GetSkillModelDataById(SkillID.AsheSkill6);
        if (currentHeroParameter.Mana >= skillActive.ManaCost && CanDoSkill())
        {
            AddCurrentMana(-skillActive.ManaCost);
            ignoreJoystick = true;
            targetPos = Spell_DragTarget.position;
            OnSetHeroAnimation(HERO_STATE.skill6, false);
            ShowSkillEffect();
            return true;
        }
        else
        {
            ignoreJoystick = false;
            seekZoneController._isUsingSkill = false;
            OnFinishCastSkill();
            return false;
        }


    }
    /// <summary>
    /// Sustained volley. The buff icon is shown for a fixed 5 seconds, matching ExecuteSkill9's 50
    /// shots at 0.1 s intervals and its end callback at 5 s.
    /// </summary>
    bool OnSkill9()
    {
        var skillActive = heroUsingModel.GetSkillModelDataById(SkillID.AsheSkill9);
        if (currentHeroParameter.Mana >= skillActive.ManaCost && CanDoSkill())
        {
            AddCurrentMana(-skillActive.ManaCost);
            ignoreJoystick = true;
			OnSetHeroAnimation (HERO_STATE.skill9, false);
            ShowSkillEffect();
            UIGamePlayController.Instance.ShowBuffIcon(5, DataManager.Instance.GamePlayResource.OnGetSkillBuffIcon(SkillID.AsheSkill9));
            return true;
        }
        else
        {
            ignoreJoystick = false;
            seekZoneController._isUsingSkill = false;
            OnFinishCastSkill();
            return false;
        }

    }
    /// <summary>
    /// Timed buff that turns plain and combo attack bullets into skill 8 bullets while
    /// isOnUsingSkill8 is set. It has no cast animation, so the joystick and seek zone are released
    /// at once.
    /// </summary>
    bool OnSkill8()
    {
        var skill = heroUsingModel.GetSkillModelDataById(SkillID.AsheSkill8);
        if (currentHeroParameter.Mana >= skill.ManaCost && CanDoSkill())
        {
            isOnUsingSkill8 = true;
            AddCurrentMana(-skill.ManaCost);
            GamePlayController.Instance.OnShakeCmaera();
            UIGamePlayController.Instance.ShowBuffIcon(skill.Duration, DataManager.Instance.GamePlayResource.OnGetSkillBuffIcon(SkillID.AsheSkill8));
            if (skill8Tween != null)
            {
                skill8Tween.Kill();
                // Despawns the previous effect; ShowSkillEffect below spawns a new one and stores
                // it back in goSkillEffect8.
                SmartPool.Instance.Despawn(goSkillEffect8);
            }
            skill8Tween = DOVirtual.DelayedCall(skill.Duration, () => {
                isOnUsingSkill8 = false;
                skill8Tween = null;
                SmartPool.Instance.Despawn(goSkillEffect8);
            });
            SoundController.Instance.PlaySound(acAsheActiveSkill1);
            ignoreJoystick = false;
            seekZoneController._isUsingSkill = false;
            // The temporary skill8 state makes ShowSkillEffect attach the skill 8 effect to the
            // hand bone and store it for the timer to despawn.
            heroState = HERO_STATE.skill8;
            ShowSkillEffect();
            heroState = HERO_STATE.idle;
            lockRotateByJoystick = false;
            return true;
        }
        else
        {
            ignoreJoystick = false;
            seekZoneController._isUsingSkill = false;
            OnFinishCastSkill();
            return false;
        }

    }
    /// <summary>
    /// Animation-driven skill; ExecuteSkill7 fires three homing bullets when the skill7 animation
    /// raises "onatk".
    /// </summary>
    bool OnSkill7()
    {
        var skillActive = heroUsingModel.GetSkillModelDataById(SkillID.AsheSkill7);
        if (currentHeroParameter.Mana >= skillActive.ManaCost && CanDoSkill())
        {
            AddCurrentMana(-skillActive.ManaCost);
            ignoreJoystick = true;
            OnSetHeroAnimation(HERO_STATE.skill7, false);
            ShowSkillEffect();
            return true;
        }
        else
        {
            ignoreJoystick = false;
            seekZoneController._isUsingSkill = false;
            OnFinishCastSkill();
            return false;
        }

    }
    /// <summary>
    /// Auto-cast dispatch. Skills 1, 4, 5, 7, 8 and 9 delegate to the manual methods, and skills 2
    /// and 3 repeat the manual logic. Skill 6 differs because it has no drag target and must choose
    /// one itself.
    /// </summary>
    public override bool OnAutoCastSkill(SkillID skillID)
    {

        switch (skillID)
        {
            case SkillID.AsheSkill1:
                return OnAutoCastSkill1();
            case SkillID.AsheSkill2:
                return OnAutoCastSkill2();
            case SkillID.AsheSkill3:
                return OnAutoCastSkill3();
            case SkillID.AsheSkill4:
                return OnAutoCastSkill4();
            case SkillID.AsheSkill5:
                return OnAutoCastSkill5();
            case SkillID.AsheSkill6:
                return OnAutoCastSkill6();
            case SkillID.AsheSkill7:
                return OnAutoCastSkill7();
            case SkillID.AsheSkill8:
                return OnAutoCastSkill8();
            case SkillID.AsheSkill9:
                return OnAutoCastSkill9();
            default:
                return false;
        }
    }
    public bool OnAutoCastSkill1()
    {


        return OnSkill1();


    }
    public bool OnAutoCastSkill2()
    {
        var skill = heroUsingModel.GetSkillModelDataById(SkillID.AsheSkill2);
        if (currentHeroParameter.Mana >= skill.ManaCost && CanDoSkill())
        {
            AddCurrentMana(-skill.ManaCost);
            ignoreJoystick = true;
            OnSetHeroAnimation(HERO_STATE.skill2, false);
            ShowSkillEffect();
            return true;
        }
        else
        {
            ignoreJoystick = false;
            seekZoneController._isUsingSkill = false;
            OnFinishCastSkill();
            return false;
        }


    }
    public bool OnAutoCastSkill3()
    {
        var skill = heroUsingModel.GetSkillModelDataById(SkillID.AsheSkill3);
        if (currentHeroParameter.Mana >= skill.ManaCost && CanDoSkill())
        {
            AddCurrentMana(-skill.ManaCost);
            ignoreJoystick = true;
			OnSetHeroAnimation(HERO_STATE.skill3, false);
            ShowSkillEffect();
            return true;
        }
        else
        {
            ignoreJoystick = false;
            seekZoneController._isUsingSkill = false;
            OnFinishCastSkill();
            return false;
        }

    }
    public bool OnAutoCastSkill4()
    {

        return OnSkill4();
    }
    public bool OnAutoCastSkill5()
    {
        return OnSkill5();
    }
    public bool OnAutoCastSkill6()
    {
        // Unlike the manual version, the target here is the closest enemy. If the cast fails, it
        // only returns false and leaves ignoreJoystick and the seek-zone flag as they are.
        var skill = heroUsingModel.GetSkillModelDataById(SkillID.AsheSkill6);
        if (currentHeroParameter.Mana >= skill.ManaCost && CanDoSkill())
        {
            AddCurrentMana(-skill.ManaCost);
            ignoreJoystick = true;
            targetPos = OnGetClosestTarget();
            // An x of positive infinity is the value checked for when OnGetClosestTarget finds no
            // target; the skill then lands on the hero's own position.
            if (targetPos.x == float.PositiveInfinity)
            {
                targetPos = transform.position;
            }
            OnSetHeroAnimation(HERO_STATE.skill6, false);
            ShowSkillEffect();
            return true;
        }
        else
        {
            return false;
        }



    }
    bool OnAutoCastSkill9()
    {
        return OnSkill9();

    }
    bool OnAutoCastSkill8()
    {
        return OnSkill8();

    }
    bool OnAutoCastSkill7()
    {
        return OnSkill7();

    }

    /// <summary>
    /// Turns Spine animation events into gameplay. "onatk" fires the projectile for the current
    /// heroState, and "onfootstep" plays a step sound.
    /// </summary>
    protected override void OnHandleEventBody(TrackEntry trackEntry, Spine.Event e)
    {
        switch (e.Data.Name)
        {
            case "onatk":
                switch (heroState)
                {
                    case HERO_STATE.attack:
                        // The skill 1 buff takes priority over the animation name, so any attack
                        // animation, plain or combo, fires the five-bullet spread while the buff
                        // lasts.
                        if (isOnUsingSkill1)
                        {
                            ExecuteSkill1();
                        }
                        else if (trackEntry.Animation.name == Animation_AsheAttack)
                        {
                            ExecuteAttack();
                        }
                        else if (trackEntry.Animation.name == Animation_AsheAttackCombo)
                        {
                            ExecuteAttackCombo();
                        }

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
                    case HERO_STATE.skill6:
                        ExecuteSkill6();
                        break;
                    case HERO_STATE.skill7:
                        ExecuteSkill7();
                        break;
                    case HERO_STATE.skill8:
                        ExecuteSkill8();
                        break;
                    case HERO_STATE.skill9:
                        // Only events from the main skill9 animation start the volley; events from
                        // any other animation in this state, such as the loop, are ignored.
                        if (trackEntry.Animation.name == Animation_AsheSkill9)
                        {
                            ExecuteSkill9();
                        }
                        break;
                    default:
                        break;
                }



                break;
            case "onfootstep":
                // The move sound is fetched from the bundle on every footstep event rather than
                // cached like the attack clips.
                SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_AsheMove"));

                break;
            default:
                break;
        }

    }
    /// <summary>
    /// Casting is allowed only from none, run, idle, skill1 or attack. Skills can therefore
    /// interrupt attacks, but not another skill's animation, hurt, stun, fall or death. It also
    /// gates the hurt animation.
    /// </summary>
    public override bool CanDoSkill()
    {
        return heroState == HERO_STATE.none || heroState == HERO_STATE.run || heroState == HERO_STATE.idle || heroState == HERO_STATE.skill1 || heroState == HERO_STATE.attack;
    }
    /// <summary>
    /// Reacts when a non-looping animation ends, mostly by returning to run or idle and ending the
    /// cast.
    /// </summary>
    protected override void OnAnimationComplete(TrackEntry trackEntry)
    {
        switch (trackEntry.Animation.Name)
        {
            // The empty case falls through, so plain and combo attacks share the handling below.
            case Animation_AsheAttack:

            case Animation_AsheAttackCombo:
                if (activeItem != null)
                {
                    OnActiveSwitch();
                }
                if (BtnAttack.Instance.isAutoAttack)
                {
                    // heroState is still attack here, so OnSetHeroAnimation takes its same-state
                    // branch and replays an attack, advancing the combo counter and chaining
                    // auto-attacks.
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
                    // Casting flags are cleared only when the attack chain stops; during
                    // auto-attack they stay as they are.
                    ignoreJoystick = false;
                    seekZoneController._isUsingSkill = false;
                    OnFinishCastSkill();
                }
                break;
            case Animation_AsheSkill1:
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
                OnFinishCastSkill();
                break;
            case Animation_AsheSkill2:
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
                OnFinishCastSkill();
                break;
            case Animation_AsheSkill3:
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
                OnFinishCastSkill();
                break;
            case Animation_AsheSkill6:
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
                OnFinishCastSkill();
                break;
            case Animation_AsheSkill7:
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
                OnFinishCastSkill();
                break;
            case Animation_AsheSkill8:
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
                OnFinishCastSkill();
                break;
            case Animation_AsheSkill9:
                // The cast is marked finished, but heroState stays skill9 while the loop animation
                // plays. The tweens from ExecuteSkill9 keep firing, and its 5-second callback ends
                // the state.
                ignoreJoystick = false;
                seekZoneController._isUsingSkill = false;
                OnFinishCastSkill();
                OnPlayAnimationBody(Animation_AsheSkill9Loop, true, true);
                break;
            case Animation_AsheHurt:
                break;
            case Animation_AsheDie:
                GamePlayController.Instance.OnCurrentHeroDie();
                break;
            case Animation_AsheFall:
                // Falling is fatal: HP is zeroed and the state set to die before the game
                // controller handles the death in the abyss.
                currentHeroParameter.Hp = 0;
                heroState = HERO_STATE.die;
                GamePlayController.Instance.OnCurrentHeroDieInAbyss();
                break;
            case Animation_AsheSpawn:
                UIGamePlayController.Instance.OnShowAllControllButton();
                // heroState is set to run first because OnSetHeroAnimation refuses every change
                // while the state is income; this lifts that lock so the switch to idle goes
                // through.
                heroState = HERO_STATE.run;
                OnSetHeroAnimation(HERO_STATE.idle,true);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Central state machine. It plays the animation for the requested state and usually stores it
    /// in heroState. Changes are refused when the state is unchanged, when the hero is dead or
    /// still spawning, or when reborn is requested; reborn and repeated attacks are handled in the
    /// else branch.
    /// </summary>
    public override void OnSetHeroAnimation(HERO_STATE state, bool loop)
    {


        if (heroState != state && heroState != HERO_STATE.die && heroState != HERO_STATE.income && state != HERO_STATE.reborn)
        {
            switch (state)
            {
                case HERO_STATE.income:
                    OnPlayAnimationBody(Animation_AsheSpawn, true, true);
                    IsOnMove = false;
                    break;
                case HERO_STATE.idle:
                    OnPlayAnimationBody(Animation_AsheIdle, true, true);
                    IsOnMove = false;
                    break;
                case HERO_STATE.attack:
                    // Under the skill 1 buff the plain attack animation always plays and the combo
                    // counter is left untouched.
                    if (isOnUsingSkill1)
                    {
                        OnPlayAnimationBody(Animation_AsheAttack, false, true);
                    }
                    else
                    {
                        // Combo trace with attacks less than 1 s apart, starting from a stale
                        // timer: the counter goes 0, 1, 2, 3, each playing the plain animation,
                        // and the fifth attack sees 3, resets to 0 and plays the combo. After that
                        // the combo comes every fourth attack. A gap of 1 s or more resets the
                        // counter to 0.
                        if (countNomarlAttackCombo < 3)
                        {
                            if (Time.time - timeNomarlAttackCombo < 1f)
                            {
                                countNomarlAttackCombo = countNomarlAttackCombo + 1;
                            }
                            else
                                countNomarlAttackCombo = 0;
                            OnPlayAnimationBody(Animation_AsheAttack, false, true);
                        }
                        else
                        {
                            countNomarlAttackCombo = 0;
                            OnPlayAnimationBody(Animation_AsheAttackCombo, false, true);
                        }
                        timeNomarlAttackCombo = Time.time;
                    }
                    break;
                case HERO_STATE.run:
                    OnPlayAnimationBody(Animation_AsheRun, true, true);
                    IsOnMove = true;
                    break;
                case HERO_STATE.skill1:
                    OnPlayAnimationBody(Animation_AsheSkill1, false, true);
                    break;
                case HERO_STATE.skill2:
                    OnPlayAnimationBody(Animation_AsheSkill2, false, true);
                    break;
                case HERO_STATE.skill3:
                    OnPlayAnimationBody(Animation_AsheSkill3, false, true);
                    break;
                case HERO_STATE.skill7:
                    OnPlayAnimationBody(Animation_AsheSkill7, false, true);
                    break;
                case HERO_STATE.skill6:
                    OnPlayAnimationBody(Animation_AsheSkill6, false, true);
                    break;
                case HERO_STATE.skill8:
                    OnPlayAnimationBody(Animation_AsheSkill8, false, true);
                    break;
                case HERO_STATE.skill9:
                    OnPlayAnimationBody(Animation_AsheSkill9, false, true);
                    break;
                case HERO_STATE.dash:
                    OnPlayAnimationBody(Animation_AsheDash, false, true);
                    break;
                case HERO_STATE.fall:
                    OnPlayAnimationBody(Animation_AsheFall, false, true);
                    break;
                case HERO_STATE.knockBack:
                    OnPlayAnimationBody(Animation_AsheHurt, true, true);
                    break;
                case HERO_STATE.hurt:
                    // The hurt animation plays only in states where casting is allowed, so being
                    // hit does not cut off a skill animation; in that case heroState is not
                    // updated either.
                    if (!CanDoSkill())
                        return;
                    OnPlayAnimationBody(Animation_AsheHurt, false, true);
                    break;
                case HERO_STATE.die:
                    SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_AsheDie"));

                    OnPlayAnimationBody(Animation_AsheDie, false, true);
                    break;
                case HERO_STATE.stuned:
                    OnPlayAnimationBody(Animation_AsheStuned, false, true);

                    break;
                default:
                    break;
            }

            // Run or idle requested during skill9 plays the animation but keeps heroState at
            // skill9, so the volley state survives movement. skill4 and skill5 are never stored,
            // since those buffs have no animation.
            if ((state == HERO_STATE.run || state == HERO_STATE.idle) && heroState == HERO_STATE.skill9)
            {

            }
            else if (state == HERO_STATE.skill4 || state == HERO_STATE.skill5)
            {

            }
            else
            {
                heroState = state;
            }
        }
        else
        {
            // Requesting attack while already attacking replays an attack animation using the same
            // combo count and timing as above. This path does not check isOnUsingSkill1, but the
            // event handler still routes to ExecuteSkill1 while that buff lasts.
            if (state == HERO_STATE.attack && heroState != HERO_STATE.die && heroState != HERO_STATE.reborn)
            {
                if (countNomarlAttackCombo < 3)
                {
                    if (Time.time - timeNomarlAttackCombo < 1f)
                    {
                        countNomarlAttackCombo = countNomarlAttackCombo + 1;
                    }
                    else
                        countNomarlAttackCombo = 0;
                    OnPlayAnimationBody(Animation_AsheAttack, false, true);
                }
                else
                {
                    countNomarlAttackCombo = 0;
                    OnPlayAnimationBody(Animation_AsheAttackCombo, false, true);
                }
                timeNomarlAttackCombo = Time.time;

            }
            else if (state == HERO_STATE.reborn)
            {
                // Reborn forces the spawn state and plays the spawn animation once;
                // OnAnimationComplete for that animation then returns the hero to idle.
                heroState = HERO_STATE.income;
                OnPlayAnimationBody(Animation_AsheSpawn, false, true);
                IsOnMove = false;
            }

        }
    }
    /// <summary>
    /// Fires one plain attack shot. Under the skill 8 buff, the skill 8 data is cloned before the
    /// hero's damage is added, so the stored skill model is not changed.
    /// </summary>
    private void ExecuteAttack()
    {
        GameObject bullet;
        if (isOnUsingSkill8)
        {
            var skill = ToolsHelper.Clone(heroUsingModel.GetSkillModelDataById(SkillID.AsheSkill8));
            // Skill 8 bullet damage is the skill's own damage plus GetDame(), and it uses the
            // hero's bullet speed rather than the skill's.
            skill.Damage += GetDame();
            skill.BulletSpeed = heroUsingModel.heroParameter.BulletSpeed;
            bullet = SmartPool.Instance.Spawn(_bulletSkill8, pointShoot.position, transform.rotation);
            bullet.GetComponent<BulletAsheSkill8>().SetUpSkillData(skill);
        }
        else
        {
            bullet = SmartPool.Instance.Spawn(_bullet, pointShoot.position, transform.rotation);
            bullet.GetComponent<NormalHeroBullet>().SetupBullet(GetDame(), 0.5f, heroUsingModel.heroParameter.BulletSpeed,
                heroUsingModel.heroParameter.GetCritValue(), heroUsingModel.heroParameter.CritValue);
        }
        SoundController.Instance.PlaySound(acAsheNormalAttack);

    }
    /// <summary>
    /// Combo attack: one shot now and a second 0.15 s later. isOnUsingSkill8 is checked again when
    /// the delayed shot fires, so a buff that expires in between changes the second bullet's type.
    /// </summary>
    private void ExecuteAttackCombo()
    {
        GameObject bullet;
        if (isOnUsingSkill8)
        {
            var skill = ToolsHelper.Clone(heroUsingModel.GetSkillModelDataById(SkillID.AsheSkill8));
            skill.Damage += GetDame();
            skill.BulletSpeed = heroUsingModel.heroParameter.BulletSpeed;
            bullet = SmartPool.Instance.Spawn(_bulletSkill8, pointShoot.position, transform.rotation);
            bullet.GetComponent<BulletAsheSkill8>().SetUpSkillData(skill);
        }
        else
        {
            bullet = SmartPool.Instance.Spawn(_bulletCombo, pointShoot.position, transform.rotation);
            bullet.GetComponent<NormalHeroBullet>().SetupBullet(GetDame(), 0.5f, heroUsingModel.heroParameter.BulletSpeed,
                heroUsingModel.heroParameter.GetCritValue(), heroUsingModel.heroParameter.CritValue);
        }
        DOVirtual.DelayedCall(0.15f, () =>
        {
            GameObject bullet1;
            if (isOnUsingSkill8)
            {
                var skill = ToolsHelper.Clone(heroUsingModel.GetSkillModelDataById(SkillID.AsheSkill8));
                skill.Damage += GetDame();
                skill.BulletSpeed = heroUsingModel.heroParameter.BulletSpeed;
                bullet1 = SmartPool.Instance.Spawn(_bulletSkill8, pointShoot.position, transform.rotation);
                bullet1.GetComponent<BulletAsheSkill8>().SetUpSkillData(skill);
            }
            else
            {
                bullet1 = SmartPool.Instance.Spawn(_bulletCombo, pointShoot.position, transform.rotation);
                bullet1.GetComponent<NormalHeroBullet>().SetupBullet(GetDame(), 0.5f, heroUsingModel.heroParameter.BulletSpeed,
                heroUsingModel.heroParameter.GetCritValue(), heroUsingModel.heroParameter.CritValue);
            }
            SoundController.Instance.PlaySound(acAsheNormalAttack);

        });
        SoundController.Instance.PlaySound(acAsheNormalAttack);

    }
    /// <summary>
    /// Skill 1 spread: five bullets from points offset along the local x axis by -0.4, -0.2, 0, 0.2
    /// and 0.4. They are all aimed at one point skill.Range units ahead of the hero, so they
    /// converge there.
    /// </summary>
    private void ExecuteSkill1()
    {
        SkillModelData skill = heroUsingModel.GetSkillModelDataById(SkillID.AsheSkill1);
        SoundController.Instance.PlaySound(acAsheSkill1Attack);
        // Aim point computed from the facing at the moment of the event; for example, with Range 6
        // and facing up, it lies 6 units above the hero.
        targetPos = gameObject.transform.up.normalized * skill.Range + transform.position;
        // The delays of 0.1, 0.05, 0, 0.05 and 0.1 s make the centre bullet leave first and the
        // outer pair last. Start points and angles are recomputed from the hero's transform when
        // each call fires.
        DOVirtual.DelayedCall(0.1f, () =>
        {
            Vector3 bulletStartPoint = pointShoot.localPosition;
            bulletStartPoint.x -= 0.4f;
            GameObject bullet = SmartPool.Instance.Spawn(_bullet, transform.TransformPoint(bulletStartPoint), Quaternion.identity);
            bullet.transform.rotation = Quaternion.Euler(0, 0, ToolsHelper.CalculateAngle(new Vector2(targetPos.x
                - transform.TransformPoint(bulletStartPoint).x,
                targetPos.y - transform.TransformPoint(bulletStartPoint).y)));
            // Damage is skill.Damage multiplied by GetDame(); for example, a Damage of 1.5 with
            // GetDame() of 100 gives 150 per bullet.
            bullet.GetComponent<NormalHeroBullet>().SetupBullet(skill.Damage * GetDame(), 4f, skill.BulletSpeed, false);
        });
        DOVirtual.DelayedCall(0.05f, () =>
        {
            Vector3 bulletStartPoint = pointShoot.localPosition;
            bulletStartPoint.x -= 0.2f;
            GameObject bullet1 = SmartPool.Instance.Spawn(_bullet, transform.TransformPoint(bulletStartPoint), Quaternion.identity);
            bullet1.transform.rotation = Quaternion.Euler(0, 0, ToolsHelper.CalculateAngle(new Vector2(targetPos.x
               - transform.TransformPoint(bulletStartPoint).x,
               targetPos.y - transform.TransformPoint(bulletStartPoint).y)));
            bullet1.GetComponent<NormalHeroBullet>().SetupBullet(skill.Damage * GetDame(), 4f, skill.BulletSpeed, false);
        });

        DOVirtual.DelayedCall(0.0f, () =>
        {
            Vector3 bulletStartPoint = pointShoot.localPosition;
            bulletStartPoint.x -= 0.0f;
            GameObject bullet1 = SmartPool.Instance.Spawn(_bullet, transform.TransformPoint(bulletStartPoint), Quaternion.identity);
            bullet1.transform.rotation = Quaternion.Euler(0, 0, ToolsHelper.CalculateAngle(new Vector2(targetPos.x
               - transform.TransformPoint(bulletStartPoint).x,
               targetPos.y - transform.TransformPoint(bulletStartPoint).y)));
            bullet1.GetComponent<NormalHeroBullet>().SetupBullet(skill.Damage * GetDame(), 4f, skill.BulletSpeed, false);
        });
        DOVirtual.DelayedCall(0.05f, () =>
        {
            Vector3 bulletStartPoint = pointShoot.localPosition;
            bulletStartPoint.x += 0.2f;
            GameObject bullet2 = SmartPool.Instance.Spawn(_bullet, transform.TransformPoint(bulletStartPoint), Quaternion.identity);
            bullet2.transform.rotation = Quaternion.Euler(0, 0, ToolsHelper.CalculateAngle(new Vector2(targetPos.x
               - transform.TransformPoint(bulletStartPoint).x,
      targetPos.y - transform.TransformPoint(bulletStartPoint).y)));
            bullet2.GetComponent<NormalHeroBullet>().SetupBullet(skill.Damage * GetDame(), 4f, skill.BulletSpeed, false);
        });

        DOVirtual.DelayedCall(0.1f, () =>
        {
            Vector3 bulletStartPoint = pointShoot.localPosition;
            bulletStartPoint.x += 0.4f;
            GameObject bullet3 = SmartPool.Instance.Spawn(_bullet, transform.TransformPoint(bulletStartPoint), Quaternion.identity);
            bullet3.transform.rotation = Quaternion.Euler(0, 0, ToolsHelper.CalculateAngle(new Vector2(targetPos.x
               - transform.TransformPoint(bulletStartPoint).x,
           targetPos.y - transform.TransformPoint(bulletStartPoint).y)));
            bullet3.GetComponent<NormalHeroBullet>().SetupBullet(skill.Damage * GetDame(), 4f, skill.BulletSpeed, false);
        });
        
    }
    /// <summary>
    /// Skill 2 fan: one bullet straight ahead plus three on each side, 7 degrees apart. For a
    /// facing of 90 degrees, the seven angles are 69, 76, 83, 90, 97, 104 and 111.
    /// </summary>
    private void ExecuteSkill2()
    {
        SkillModelData skill = heroUsingModel.GetSkillModelDataById(SkillID.AsheSkill2);
        SoundController.Instance.PlaySound(acAsheSkill2);
        GamePlayController.Instance.OnShakeCmaera();
        Vector3 bulletStartPoint = pointShoot.position;
        GameObject bullet = SmartPool.Instance.Spawn(_bullet, bulletStartPoint, transform.rotation);
        bullet.GetComponent<NormalHeroBullet>().SetupBullet(skill.Damage * GetDame(), 4f, skill.BulletSpeed, true);

		// The base rotation is read once, so every side bullet is offset from the same facing.
		Quaternion rotFirst = transform.rotation;
		for (int i = 0; i < 3; i++)
		{
			GameObject bulletMinus = SmartPool.Instance.Spawn(_bullet, bulletStartPoint, Quaternion.Euler(0,0,rotFirst.eulerAngles.z - 7*(i+1)));
			bulletMinus.GetComponent<NormalHeroBullet>().SetupBullet(skill.Damage * GetDame(), 4f, skill.BulletSpeed, true);
		}
		for (int i = 0; i < 3; i++)
		{
			GameObject bulletMinus = SmartPool.Instance.Spawn(_bullet, bulletStartPoint, Quaternion.Euler(0,0,rotFirst.eulerAngles.z  + 7*(i+1)));
			bulletMinus.GetComponent<NormalHeroBullet>().SetupBullet(skill.Damage * GetDame(), 4f, skill.BulletSpeed, true);
		}
    }
    /// <summary>
    /// Skill 3 bullet. The skill data is cloned so the agility bonus is added only to this shot's
    /// copy; for example, AddDamageValue 2 with Agi 30 adds 60 damage.
    /// </summary>
    private void ExecuteSkill3()
    {
        SkillModelData skill = heroUsingModel.GetSkillModelDataById(SkillID.AsheSkill3);
        SoundController.Instance.PlaySound(acAsheSkill3);
        SkillModelData newSkill = ToolsHelper.Clone<SkillModelData>(skill);
        newSkill.Damage += AddDamageValue * currentHeroParameter.Agi;
        GameObject bullet = SmartPool.Instance.Spawn(_bulletSkill3, pointShoot.position, transform.rotation);
        bullet.GetComponent<BulletAsheSkill3>().SetUpSkillData(newSkill);
        GamePlayController.Instance.OnShakeCmaera();
    }
    /// <summary>
    /// Spawns the skill 6 object at targetPos, as set by OnSkill6 or OnAutoCastSkill6. Its
    /// BulletAsheSkill6 component is looked up in children.
    /// </summary>
    private void ExecuteSkill6()
    {
        SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_AsheSkill6"), 1, false);
        SkillModelData skill = heroUsingModel.GetSkillModelDataById(SkillID.AsheSkill6);
        GameObject bullet = SmartPool.Instance.Spawn(_bulletSkill6, targetPos, transform.rotation);
        bullet.GetComponentInChildren<BulletAsheSkill6>().SetUpSkillData(skill);
    }
    /// <summary>
    /// Skill 7: three bullets at the facing minus 30, the facing, and the facing plus 30 degrees,
    /// each given a target from enemies within 5 units on the Enemy layer.
    /// </summary>
    private void ExecuteSkill7()
    {
        SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_AsheSkill7"), 1, false);
        SkillModelData skill = heroUsingModel.GetSkillModelDataById(SkillID.AsheSkill7);
        // Bullet speed is set to 70 percent of the hero's bullet speed.
        skill.BulletSpeed = heroUsingModel.heroParameter.BulletSpeed * 0.7f;
        // The angle starts at -60 and gains 30 before each spawn, so the three bullets use offsets
        // of -30, 0 and +30.
        float angle = -60f + transform.localEulerAngles.z;
        Collider2D[] hitMonsters = Physics2D.OverlapCircleAll(transform.position, 5f, 1 << LayerMask.NameToLayer("Enemy"));
        GameObject bullet;
        for (int i = 0; i < 3; i++)
        {
            angle += 30;
            if (hitMonsters.Length > 0)
            {
                // With one enemy, all three bullets get it as their target.
                if (hitMonsters.Length == 1)
                {
                    bullet = SmartPool.Instance.Spawn(_bulletSkill7, pointShoot.position, Quaternion.Euler(0, 0, angle));
                    bullet.GetComponent<BulletAsheSkill7>().SetUpSkillData(skill, hitMonsters[0].transform);

                }
                else if (hitMonsters.Length == 2)
                {
                    // With two enemies, the first two bullets take one each and the third picks
                    // one at random; Random.Range with int bounds 0 and 2 returns 0 or 1.
                    if (i < 2)
                    {
                        bullet = SmartPool.Instance.Spawn(_bulletSkill7, pointShoot.position, Quaternion.Euler(0, 0, angle));
                        bullet.GetComponent<BulletAsheSkill7>().SetUpSkillData(skill, hitMonsters[i].transform);

                    }
                    if (i == 2)
                    {
                        bullet = SmartPool.Instance.Spawn(_bulletSkill7, pointShoot.position, Quaternion.Euler(0, 0, angle));
                        bullet.GetComponent<BulletAsheSkill7>().SetUpSkillData(skill, hitMonsters[UnityEngine.Random.Range(0, 2)].transform);

                    }

                }
                else
                {
                    // With three or more enemies, bullets take the first three colliders in the
                    // order OverlapCircleAll returned them.
                    bullet = SmartPool.Instance.Spawn(_bulletSkill7, pointShoot.position, Quaternion.Euler(0, 0, angle));
                    bullet.GetComponent<BulletAsheSkill7>().SetUpSkillData(skill, hitMonsters[i].transform);
                }
            }
            else
            {
                bullet = SmartPool.Instance.Spawn(_bulletSkill7, pointShoot.position, Quaternion.Euler(0, 0, angle));
                // With no enemy in range, the bullets get a null target.
                bullet.GetComponent<BulletAsheSkill7>().SetUpSkillData(skill, null);
            }

        }


        GamePlayController.Instance.OnShakeCmaera();

    }
    /// <summary>
    /// Skill 8 shot, with the same clone-and-add agility scaling as skill 3. It spawns the skill 8
    /// prefab but configures it through BulletAsheSkill3, so that prefab must carry that component.
    /// </summary>
    void ExecuteSkill8()
    {
        SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_AsheSkill8"), 1, false);
        SkillModelData skill = heroUsingModel.GetSkillModelDataById(SkillID.AsheSkill8);
        SoundController.Instance.PlaySound(acAsheSkill3);
        SkillModelData newSkill = ToolsHelper.Clone<SkillModelData>(skill);
        newSkill.Damage += AddDamageValue * currentHeroParameter.Agi;
        GameObject bullet = SmartPool.Instance.Spawn(_bulletSkill8, pointShoot.position, transform.rotation);
        bullet.GetComponent<BulletAsheSkill3>().SetUpSkillData(newSkill);
        GamePlayController.Instance.OnShakeCmaera();
    }
    /// <summary>
    /// Skill 9 volley: 50 bullets at 0.1 s intervals, from 0 to 4.9 s, each turned by a random
    /// angle within ±10 degrees. Facing and muzzle position are read when each shot fires, so
    /// turning steers the stream.
    /// </summary>
    private void ExecuteSkill9()
    {
        SkillModelData skill = heroUsingModel.GetSkillModelDataById(SkillID.AsheSkill9);
        for (int i = 0; i <50; i++)
        {
            var timer = i * 0.1f;
            ListTweens.Add(DOVirtual.DelayedCall(timer, () =>
            {
                Vector3 bulletStartPoint = pointShoot.position;
                GameObject bullet = SmartPool.Instance.Spawn(_bulletSkill9, bulletStartPoint, Quaternion.Euler(0, 0, transform.rotation.eulerAngles.z - UnityEngine.Random.Range(-10f, 10f)));
                bullet.GetComponent<NormalHeroBullet>().SetupBullet(skill.Damage * GetDame(), 4f, skill.BulletSpeed, true);

            }));
        }
		// At 5 s, heroState is set to none first. Otherwise OnSetHeroAnimation would play run or
		// idle but keep heroState at skill9, and the same-state guard could also refuse the
		// change.
		ListTweens.Add(DOVirtual.DelayedCall(5, () =>
			{
				if (IsOnMove)
				{
					heroState = HERO_STATE.none;
					OnSetHeroAnimation(HERO_STATE.run, true);
				}
				else
				{
					heroState = HERO_STATE.none;
					OnSetHeroAnimation(HERO_STATE.idle, true);
				}
			
			}));
    }
    /// <summary>
    /// Kills every stored skill 9 tween, including the 5-second restore, so after this call
    /// heroState is not reset by it.
    /// </summary>
    public void KillAllDelayCall()
    {
        if (ListTweens.Count > 0)
        {
            for (int i = 0; i < ListTweens.Count; i++)
            {
                if (ListTweens[i] != null)
                    ListTweens[i].Kill();
            }
        }
    }
    /// <summary>
    /// Spawns the cast effect chosen by the current heroState at the left-hand bone. Callers that
    /// need a specific effect set heroState just before calling it.
    /// </summary>
    private void ShowSkillEffect()
    {
        // The bone's WorldX and WorldY are relative to the skeleton's transform, so TransformPoint
        // converts them to a world position for the spawn.
        var boneLeftHand = OnGetBoneByName("hand_L");
        GameObject effect;
        switch (heroState)
        {
            case HERO_STATE.skill4:
                SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_AsheSkill4"), 1, false);
                effect = SmartPool.Instance.Spawn(skillEffect4, transform.TransformPoint(boneLeftHand.WorldX, boneLeftHand.WorldY, 0), Quaternion.identity);
                // Parenting to the hero makes the effect move with it.
                effect.transform.parent = gameObject.transform;
                break;
            case HERO_STATE.skill5:
                SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_AsheSkill5"), 1, false);
                effect = SmartPool.Instance.Spawn(skillEffect5, transform.TransformPoint(boneLeftHand.WorldX, boneLeftHand.WorldY, 0), Quaternion.identity);
                effect.transform.parent = gameObject.transform;
                break;
            case HERO_STATE.skill6:
                effect = SmartPool.Instance.Spawn(skillEffect6, transform.TransformPoint(boneLeftHand.WorldX, boneLeftHand.WorldY, 0), Quaternion.identity);
                effect.transform.parent = gameObject.transform;
                break;
            case HERO_STATE.skill8:
                // The skill 8 effect is kept in goSkillEffect8 and follows the hand bone through
                // BoneFollower, so the skill 8 timer or a recast can despawn it.
                goSkillEffect8 = SmartPool.Instance.Spawn(skillEffect8, transform.TransformPoint(boneLeftHand.WorldX, boneLeftHand.WorldY, 0), Quaternion.identity);
                goSkillEffect8.transform.parent = gameObject.transform;
                goSkillEffect8.GetComponent<BoneFollower>().skeletonRenderer = skeletonAnimation;
                goSkillEffect8.gameObject.GetComponent<BoneFollower>().SetBone("hand_L");
                break;
            case HERO_STATE.skill9:
                effect = SmartPool.Instance.Spawn(skillEffect9, transform.TransformPoint(boneLeftHand.WorldX, boneLeftHand.WorldY, 0), Quaternion.identity);
                effect.transform.parent = gameObject.transform;
                break;
            default:
                // Used for every state without its own case, including the skill 2, 3 and 7 casts
                // and the skill 1 buff.
                effect = SmartPool.Instance.Spawn(skillEffect, transform.TransformPoint(boneLeftHand.WorldX, boneLeftHand.WorldY, 0), Quaternion.identity);
                effect.transform.parent = gameObject.transform;
                break;
        }

    }
}
