/*
 * Controls Graves as a ranged hero through the same HeroController hooks. OnAttack asks
 * OnSetHeroAnimation for the attack state. The "onatk" Spine event then spawns a pooled bullet at
 * pointShoot carrying GetDame and the model's BulletSpeed. Completion handlers return the hero to
 * run or idle, clear ignoreJoystick and the seek-zone flag, and handle entry, falling and death.
 * The three OnSkill methods here always return false.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using Spine.Unity.Examples;
using DG.Tweening;

public class GravesController : HeroController
{
	#region  Constrant variable
	const string Animation_Idle = "idle";
	const string Animation_Attack = "atk";
	const string Animation_Run = "run";
	const string Animation_Dash = "dash";
	const string Animation_Hurt = "hurt";
	const string Animation_Die = "die";
	const string Animation_Fall = "fall";

	const string Animation_Skill1 = "skill1";
	const string Animation_Skill2 = "skill2";
	const string Animation_Skill3 = "skill3";
	const string Animation_Income = "income";
	
#endregion

	#region Editor variable
	[SerializeField]
	protected GameObject _bullet;
	[SerializeField]
	protected GameObject _bulletSkill1;
	[SerializeField]
	protected GameObject _bulletSkill2;
	[SerializeField]
	protected GameObject _bulletSkill3;
	#endregion


	private Vector3 targetPos = new Vector3();

	#region Override Skill Control

	/// <summary>
	/// Unlike Garen, the drag indicator is not scaled by skill range.
	/// </summary>
	public override void OnShowSkillDrag (SkillID SkillID, bool active)
	{
		Spell_Drag.SetActive (active);
		HideRegion ();

		canShowRegion_Attack = !active;
	}

	public override void OnShowSkillDirection (SkillID SkillID, bool active)
	{
		Spell_Direction.SetActive (active);
		HideRegion ();

		if (active) {
			// Every skill uses direction sprite 0, at its existing scale.
			Spell_Direction.GetComponent<SpriteRenderer>().sprite = spriteSkillDirection[0];
		}
	}

	public override void OnAttack ()
	{
		// No attack lock is set here. A request made while already attacking is ignored by
		// OnSetHeroAnimation's same-state check.
		if (CanDoSkill ()) {
			OnSetHeroAnimation (HERO_STATE.attack, false);   
		} 
	}

	public bool OnSkill1 () {
		return false;
	}

	public bool OnSkill2() {
		return false;

	}

	public bool OnSkill3() {
		return false;
	}

	#endregion

	#region Event Handle

	protected override void OnHandleEventBody (TrackEntry trackEntry, Spine.Event e) {
		switch (e.Data.Name) {
			case "onatk":
				switch(heroState){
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
				}
				break;
		}
	}

	protected override void OnAnimationComplete (TrackEntry trackEntry) {
		switch (trackEntry.Animation.Name) {
		// Finishing the attack or any skill clip returns to run or idle and clears ignoreJoystick
		// and the seek-zone flag.
		case Animation_Attack:
			if(activeItem != null){
				OnActiveSwitch();
			}
			if(IsOnMove){
				OnSetHeroAnimation(HERO_STATE.run, true);
			}else{
				OnSetHeroAnimation(HERO_STATE.idle, true);
			}
			ignoreJoystick = false;
			seekZoneController._isUsingSkill = false;
			break;
		case Animation_Skill1:
			if(IsOnMove){
				OnSetHeroAnimation(HERO_STATE.run, true);
			}else{
				OnSetHeroAnimation(HERO_STATE.idle, true);
			}
			ignoreJoystick = false;
			seekZoneController._isUsingSkill = false;
			break;
		case Animation_Skill2:
			if(IsOnMove){
				OnSetHeroAnimation(HERO_STATE.run, true);
			}else{
				OnSetHeroAnimation(HERO_STATE.idle, true);
			}
			ignoreJoystick = false;
			seekZoneController._isUsingSkill = false;
			break;
		case Animation_Skill3:
				if(IsOnMove){
					OnSetHeroAnimation(HERO_STATE.run, true);
				}else{
					OnSetHeroAnimation(HERO_STATE.idle, true);
				}
				ignoreJoystick = false;
				seekZoneController._isUsingSkill = false;
				break;
		// A one-shot hurt returns to run or idle without touching the other flags.
		case Animation_Hurt:
			if(IsOnMove){
				OnSetHeroAnimation(HERO_STATE.run, true);
			}else{
				OnSetHeroAnimation(HERO_STATE.idle, true);
			}
			break;
		case Animation_Income:
			// The income state is left by the idle request below. Graves's guard, unlike Garen's,
			// does not block changes during income.
			UIGamePlayController.Instance.OnShowAllControllButton();
			OnSetHeroAnimation(HERO_STATE.idle, true);
			break;
		case Animation_Fall:
			// Marks the hero dead directly, then reports the abyss death.
			currentHeroParameter.Hp = 0;
			heroState = HERO_STATE.die;
			GamePlayController.Instance.OnCurrentHeroDieInAbyss();
			break;
		case Animation_Die:
			GamePlayController.Instance.OnCurrentHeroDie();
			break;
		}
	}

	public override void OnSetHeroAnimation (HERO_STATE state, bool loop) {
		// The guard only rejects repeats of the current state and any change after death. There is
		// no replay branch for attack, so auto-attack chaining does not happen here.
		if (heroState != state && heroState != HERO_STATE.die) {
			switch (state) {
			case HERO_STATE.idle:
				OnPlayAnimationBody (Animation_Idle, true, true);
				IsOnMove = false;
				break;
			case HERO_STATE.attack:
				OnPlayAnimationBody (Animation_Attack, false, true);

				break;
			case HERO_STATE.run:
				OnPlayAnimationBody (Animation_Run, true, true);
				IsOnMove = true;
				break;
			case HERO_STATE.skill1:
				OnPlayAnimationBody (Animation_Skill1, false, true);
				break;
			case HERO_STATE.skill2:
				OnPlayAnimationBody (Animation_Skill2, false, true);
				break;
			case HERO_STATE.skill3:
				OnPlayAnimationBody (Animation_Skill3, false, true);
				break;
			case HERO_STATE.dash:
				OnPlayAnimationBody (Animation_Dash, false, true);

				break;
			case HERO_STATE.fall:
				OnPlayAnimationBody (Animation_Fall, false, true);
				break;
			case HERO_STATE.knockBack:
				// Knock-back loops the hurt clip, so it keeps playing until another state replaces
				// it. The hurt state plays it once.
				OnPlayAnimationBody (Animation_Hurt, true, true);
				break;
			case HERO_STATE.hurt:
				// Hurt is skipped, with heroState unchanged, when CanDoSkill refuses.
				if(!CanDoSkill())
					return;
				OnPlayAnimationBody (Animation_Hurt, false, true);
				break;
			case HERO_STATE.die:
				OnPlayAnimationBody (Animation_Die, false, true);
				break;
			}

			heroState = state;
		} else if (state == HERO_STATE.reborn) {
			heroState = HERO_STATE.income;
			OnPlayAnimationBody (Animation_Income, false, true);
		}
	}
	#endregion


	#region Execute Result

	void ExecuteAttack () {
		// The bullet takes the damage rolled at the moment of the hit frame and travels at the
		// model's BulletSpeed.
		SmartPool.Instance.Spawn (_bullet, pointShoot.position, transform.rotation).GetComponent<NormalHeroBullet>().SetupBullet(GetDame(), 1, heroUsingModel.heroParameter.BulletSpeed, false);
	}

	void ExecuteSkill1 () {
	}

	void ExecuteSkill2 () {
	}

	void ExecuteSkill3 () {
	}
	#endregion
}
