/*
 * Runs Garen's Spine animation state machine on top of HeroController. Input calls (OnMove,
 * OnStop, OnAttack, OnSkill) choose a HERO_STATE through OnSetHeroAnimation, which plays the
 * matching clip and records heroState. Spine callbacks then drive the rest: the "onatk" event goes
 * to the per-state Execute methods, and OnAnimationComplete chains multi-part skills and returns
 * to run or idle based on IsOnMove. Along the way the code switches the two blockBullet objects,
 * the sword's box collider and the UI attack and skill locks on, and completion or knock-back
 * branches switch them off. Skill 1 also changes Agi and move speed for its Duration through a
 * DOTween delayed call.
 */
using System;
using UnityEngine;
using Spine;
using Spine.Unity;
using Spine.Unity.Examples;
using DG.Tweening;

public class GarenController : HeroController
{
	// Garen's own hero behaviour
	#region  Constrant variable
	const string Animation_GarenIncome = "income";
	const string Animation_GarenIdle = "idle";
	const string Animation_GarenAttack1 = "atk1";
	const string Animation_GarenAttack2 = "atk2";
	const string Animation_GarenRun = "run";
	const string Animation_GarenDash = "dash";
	const string Animation_GarenHurt = "hurt";
	const string Animation_GarenDie = "die";
	const string Animation_GarenFall = "fall";

	const string Animation_GarenSkill1Start = "skill1_start";
	const string Animation_GarenSkill1On = "skill1_on";
	const string Animation_GarenSkill1Off = "skill1_off";
	const string Animation_GarenSkill1OnStand = "skill1_on_stand";
	const string Animation_GarenSkill1End = "skill1_end";
	const string Animation_GarenSkill2Start = "skill2_start";
	const string Animation_GarenSkill2On = "skill2_on";
	const string Animation_GarenSkill2End = "skill2_end";
	const string Animation_GarenSkill3 = "skill3";
	#endregion

	#region Editor variable

	public GameObject blockBullet1;
	public 	GameObject blockBullet2;
	public 	GameObject skillEffect;
 	public 	SwordController swordController;
	#endregion

	#region Unity methods
   	protected override void Start ()
	{
		base.Start ();
		// Starts with the sword hitbox off, so the blade deals no damage until an attack or skill
		// 2 turns it on.
		swordController.OnActiveBoxCollider(false);
	}
	#endregion


	#region Controller Control

	/// <summary>
	/// In the run state this drops to idle, and the idle branch of OnSetHeroAnimation clears
	/// IsOnMove. During skill 1 the state stays skill1 and only the loop clip changes to the
	/// standing one. Any other state just records that the hero stopped, so completion handlers
	/// later pick idle.
	/// </summary>
	public override void OnStop ()
	{
      	playerRigidbody.velocity = Vector2.zero;
      	if(heroState == HERO_STATE.run)
      		OnSetHeroAnimation(HERO_STATE.idle, true);
      	else if(heroState == HERO_STATE.skill1){
      		OnPlayAnimationBody(Animation_GarenSkill1OnStand, true, true);
      		IsOnMove = false;
      	}else{
      		IsOnMove = false;
      	}
	}

	public override void OnMove ()
	{
      	// Mirrors OnStop: idle becomes run, skill 1 switches to its moving loop, and other states
      	// only set IsOnMove so the next completion handler returns to run.
      	if(heroState == HERO_STATE.idle){
      		OnSetHeroAnimation(HERO_STATE.run, true);
			OnSetAnimationBodySpeed(1f);
      	}else if(heroState == HERO_STATE.skill1){
      		OnPlayAnimationBody(Animation_GarenSkill1On, true, true);
      		IsOnMove = true;
      	}else{
      		IsOnMove = true;
      	}
	}

	public override void OnShowSkillDrag (SkillID SkillID, bool active)
	{
		Spell_Drag.SetActive (active);
		HideRegion ();

		// The drag indicator's x and y scale is the skill's Range divided by 5, so a Range of 10
		// gives a scale of 2. The z scale is 0.
		Spell_DragScale = heroUsingModel.GetSkillModelDataById (SkillID).Range / 5f;
		Spell_Drag.transform.localScale = new Vector3 (Spell_DragScale, Spell_DragScale, 0f);

		// The attack region stays hidden while the drag indicator is shown.
		canShowRegion_Attack = !active;
	}

	public override void OnShowSkillDirection (SkillID SkillID, bool active)
	{
		Spell_Direction.SetActive (active);
		HideRegion ();

		if (active) {
			// Skill 2 uses direction sprite 0. Skill 3 uses sprite 1 and is scaled to its Range on
			// x and y, matching the radius ExecuteSkill3 hits.
			switch(SkillID){
				case global::SkillID.GarenSkill2: 
					Spell_Direction.GetComponent<SpriteRenderer>().sprite = spriteSkillDirection[0];
					break;
				case global::SkillID.GarenSkill3: 
					Spell_Direction.GetComponent<SpriteRenderer>().sprite = spriteSkillDirection[1];
					Spell_Direction.transform.localScale = new Vector3(heroUsingModel.GetSkillModelDataById(global::SkillID.GarenSkill3).Range,
																		heroUsingModel.GetSkillModelDataById(global::SkillID.GarenSkill3).Range, 1);
					break;
			}
		}
	}

	public override void OnKnockBackStart ()
	{
		// Clears everything an attack or skill may have switched on, so an interrupted action
		// leaves no live hitbox, bullet blocker or locked attack button.
		blockBullet2.SetActive(false);
		blockBullet1.SetActive(false);
		
		swordController.OnActiveBoxCollider(false);
		UIGamePlayController.Instance.OnLockAttack(false);
		seekZoneController._isUsingSkill = false;
	}

	public override void OnKnockBackEnd ()
	{
		base.OnKnockBackEnd();
		// After the base handling, the hero resumes run or idle depending on whether movement
		// input is still held.
		if(!IsOnMove)
				OnSetHeroAnimation(HERO_STATE.idle, true);
		else
				OnSetHeroAnimation(HERO_STATE.run, true);
	}


	#endregion

	#region Override Skill Control

	public override void OnAttack ()
	{
		// Normal attack: locks the attack button and arms the sword. Both are released when the
		// attack clip completes without auto-attack.
		if (CanDoSkill () && heroState != HERO_STATE.attack) {		//Click Attack
			UIGamePlayController.Instance.OnLockAttack (true);
			swordController.OnActiveBoxCollider(true);
			OnSetHeroAnimation (HERO_STATE.attack, false);			//Attack
		} else if (heroState == HERO_STATE.skill1 && GetCurrentAimationName() != Animation_GarenSkill1Off && GetCurrentAimationName() != Animation_GarenSkill1End) {	//Attack when using skill 1
			blockBullet1.SetActive (true);
			swordController.OnActiveBoxCollider(true);
			OnPlayAnimationBody (Animation_GarenSkill1End, true, true);
			ExecuteSkill1 ();
			GamePlayController.Instance.OnShakeCmaera ();
		} 
	}

	public override bool OnSkill (SkillID skillID) {
		// Unknown skill ids return false, so callers treat them as not cast.
		switch (skillID) {
			case SkillID.GarenSkill1: return OnSkill1 ();
			case SkillID.GarenSkill2: return OnSkill2 ();
			case SkillID.GarenSkill3: return OnSkill3 ();
			default: return false;
		}
	}

	public override bool OnAutoCastSkill (SkillID skillID) {
		switch (skillID) {
			case SkillID.GarenSkill1: return OnAutoCastSkill1 ();
			case SkillID.GarenSkill2: return OnAutoCastSkill2 ();
			case SkillID.GarenSkill3: return OnAutoCastSkill3 ();
			default: return false;
		}
	}

	public bool OnSkill1 () {
		SkillModelData skill = heroUsingModel.GetSkillModelDataById (SkillID.GarenSkill1);
		// The skill is cast only when mana covers ManaCost and CanDoSkill allows it. Mana is spent
		// only on success.
		if (currentHeroParameter.Mana >= skill.ManaCost && CanDoSkill ()) {
            ShowSkillEffect();

			AddCurrentMana (-skill.ManaCost);
			OnSetHeroAnimation (HERO_STATE.skill1, false);

			//Handle Parameter
			heroUsingModel.heroParameter.Agi += skill.AddParameter.Agi;
			_movespeed = heroUsingModel.heroParameter.Speed;

			UIGamePlayController.Instance.ShowBuffIcon (skill.Duration, DataManager.Instance.GamePlayResource.OnGetSkillBuffIcon (SkillID.GarenSkill1));

			// The callback runs after Duration whatever the hero is doing at that time. It
			// restores _movespeed to the default speed rather than the speed saved before the
			// cast, then leaves the skill 1 loop if it is still playing.
			DOVirtual.DelayedCall (skill.Duration, () => {
				heroUsingModel.heroParameter.Agi -= skill.AddParameter.Agi;
				_movespeed = heroParameterDefault.Speed;
				CheckUsingSkill1();
			});

			return true;
		}

		return false;
	}

	void CheckUsingSkill1(){
		// Contains matches both skill1_on and skill1_on_stand, because the second name starts with
		// the first. Either loop is ended by skill1_off, whose completion returns to run or idle.
		if(GetCurrentAimationName().Contains(Animation_GarenSkill1On)){
			OnPlayAnimationBody(Animation_GarenSkill1Off, false, false);
		}
	}

	public bool OnSkill2() {
		SkillModelData skill = heroUsingModel.GetSkillModelDataById (SkillID.GarenSkill2);
		if (currentHeroParameter.Mana >= skill.ManaCost && CanDoSkill ()) {
			// Skill 2 turns on the bullet blocker, locks attack and skill slots 1 and 3, and
			// freezes rotation. The skill2_end completion branch undoes all of these.
			blockBullet2.SetActive(true);
            ShowSkillEffect();
			AddCurrentMana (-skill.ManaCost);
			OnSetHeroAnimation (HERO_STATE.skill2, false);
			UIGamePlayController.Instance.OnLockAttack (true);
			UIGamePlayController.Instance.OnLockSkill(1, true);
			UIGamePlayController.Instance.OnLockSkill(3, true);
			OnSuspendRotateHero(true);
			return true;
		}

		return false;
	}

	public bool OnSkill3() {
		SkillModelData skill = heroUsingModel.GetSkillModelDataById (SkillID.GarenSkill3);
		if (currentHeroParameter.Mana >= skill.ManaCost && CanDoSkill ()) {
            // Skill 3 keeps the current facing. The auto-cast version below turns toward the
            // closest target first.
            blockBullet2.SetActive(true);
            ShowSkillEffect();
			AddCurrentMana (-skill.ManaCost);
			OnSetHeroAnimation (HERO_STATE.skill3, false);
			UIGamePlayController.Instance.OnLockAttack (true);

			return true;
		}

		return false;
	}

	public bool OnAutoCastSkill1(){
		return OnSkill1();
	}

	public bool OnAutoCastSkill2(){
		return OnSkill2();
	}

	public bool OnAutoCastSkill3(){
		SkillModelData skill = heroUsingModel.GetSkillModelDataById (SkillID.GarenSkill3);
		if (currentHeroParameter.Mana >= skill.ManaCost && CanDoSkill ()) {
			blockBullet2.SetActive(true);
			ShowSkillEffect();
			AddCurrentMana (-skill.ManaCost);
			// An x of Mathf.Infinity is treated as no target found, and in that case the hero
			// keeps its facing. OnGetClosestTarget is called a second time to get the position.
			if (OnGetClosestTarget().x != Mathf.Infinity) {
				Vector3 targetPos = OnGetClosestTarget();
				Debug.Log (targetPos);
				Face2Target (targetPos);
			}

			OnSetHeroAnimation (HERO_STATE.skill3, false);
			UIGamePlayController.Instance.OnLockAttack (true);

			return true;
		}
		return false;
	}


	public override float GetDame () {
		float result = 0;
        // Damage depends on the state when it is read. A normal attack rolls between MinDamage and
        // MaxDamage. Skill 2 deals half its Damage per hit, so Damage 40 gives 20. Any other state
        // yields 0.
        if (heroState == HERO_STATE.attack) {
			result = UnityEngine.Random.Range(heroUsingModel.heroParameter.MinDamage, heroUsingModel.heroParameter.MaxDamage);
		}else if(heroState == HERO_STATE.skill1){
			SkillModelData data = heroUsingModel.GetSkillModelDataById(SkillID.GarenSkill1);
			result = data.Damage ;
		}else if(heroState == HERO_STATE.skill2){
			SkillModelData data = heroUsingModel.GetSkillModelDataById(SkillID.GarenSkill2);
			result = data.Damage / 2f;
		}else if(heroState == HERO_STATE.skill3){
			SkillModelData data = heroUsingModel.GetSkillModelDataById(SkillID.GarenSkill3);
			result = data.Damage;
		}

		return result;
    }
	#endregion

	#region Event Handle

	protected override void OnHandleEventBody (TrackEntry trackEntry, Spine.Event e) {
		switch (e.Data.Name) {
			// "onatk" is the Spine event on the hit frame. It dispatches on the state that is
			// current when the event fires.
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
		// With auto-attack on, the hero attacks again straight away, and the sword and blocker
		// stay on. Otherwise it returns to run or idle and releases the sword, blocker, attack
		// lock and seek-zone flag.
		case Animation_GarenAttack1:
			if(activeItem != null){
				OnActiveSwitch();
			}
			if(BtnAttack.Instance.isAutoAttack){
				OnSetHeroAnimation(HERO_STATE.attack, false);
			}else{
				if(IsOnMove){
					OnSetHeroAnimation(HERO_STATE.run, true);
				}else{
					OnSetHeroAnimation(HERO_STATE.idle, true);
				}

				blockBullet1.SetActive(false);
				swordController.OnActiveBoxCollider(false);
				UIGamePlayController.Instance.OnLockAttack (false);
				seekZoneController._isUsingSkill = false;
			}
			break;
		case Animation_GarenAttack2:
			if(activeItem != null){
				OnActiveSwitch();
			}

			if(BtnAttack.Instance.isAutoAttack){
				OnSetHeroAnimation(HERO_STATE.attack, false);
			}else{
				if(IsOnMove){
					OnSetHeroAnimation(HERO_STATE.run, true);
				}else{
					OnSetHeroAnimation(HERO_STATE.idle, true);
				}
				blockBullet1.SetActive(false);
				swordController.OnActiveBoxCollider(false);
				UIGamePlayController.Instance.OnLockAttack(false);
				seekZoneController._isUsingSkill = false;
			}
			break;
		// After the start clip the hero loops the moving or standing variant. The attack lock is
		// released here so attack can end the skill early.
		case Animation_GarenSkill1Start:
			if(IsOnMove)
					OnPlayAnimationBody (Animation_GarenSkill1On, true, false);
			else
					OnPlayAnimationBody (Animation_GarenSkill1OnStand, true, false);  
			UIGamePlayController.Instance.OnLockAttack (false);
			break;
		// Finishing skill1_end behaves like finishing a normal attack, including chaining into
		// another attack under auto-attack.
		case Animation_GarenSkill1End:
			if(BtnAttack.Instance.isAutoAttack){
				OnSetHeroAnimation(HERO_STATE.attack, false);
			}else{
				if(IsOnMove){
					OnSetHeroAnimation(HERO_STATE.run, true);
				}else{
					OnSetHeroAnimation(HERO_STATE.idle, true);
				}
				blockBullet1.SetActive(false);
				swordController.OnActiveBoxCollider(false);
				UIGamePlayController.Instance.OnLockAttack(false);
				seekZoneController._isUsingSkill = false;
			}
			
			break;
		case Animation_GarenSkill1Off:
			if(IsOnMove){
				OnSetHeroAnimation(HERO_STATE.run, true);
			}else{
				OnSetHeroAnimation(HERO_STATE.idle, true);
			}
			swordController.OnActiveBoxCollider(false);
			UIGamePlayController.Instance.OnLockAttack (false);
			seekZoneController._isUsingSkill = false;

			break;
		// Starts the skill 2 loop with the sword armed. After the skill's Duration it plays
		// skill2_end, unless the hero has died or fallen in the meantime.
		case Animation_GarenSkill2Start:
			OnPlayAnimationBody (Animation_GarenSkill2On, true, false);
			DOVirtual.DelayedCall(heroUsingModel.GetSkillModelDataById(SkillID.GarenSkill2).Duration, () =>{
				if (heroState != HERO_STATE.die && heroState != HERO_STATE.fall)
					OnPlayAnimationBody (Animation_GarenSkill2End, false, false);
			});
			swordController.OnActiveBoxCollider(true);
			break;
		// Releases every lock and object that OnSkill2 set.
		case Animation_GarenSkill2End:
			if(IsOnMove){
				OnSetHeroAnimation(HERO_STATE.run, true);
			}else{
				OnSetHeroAnimation(HERO_STATE.idle, true);
			}
			UIGamePlayController.Instance.OnLockAttack (false);
			UIGamePlayController.Instance.OnLockSkill(1, false);
			UIGamePlayController.Instance.OnLockSkill(3, false);
			swordController.OnActiveBoxCollider(false);
			OnSuspendRotateHero(false);
			blockBullet2.SetActive(false);
			
			break;
		case Animation_GarenSkill3:  
			if(IsOnMove){
				OnSetHeroAnimation(HERO_STATE.run, true);
			}else{
				OnSetHeroAnimation(HERO_STATE.idle, true);
			}
			UIGamePlayController.Instance.OnLockAttack (false);
			blockBullet2.SetActive(false);
			seekZoneController._isUsingSkill = false;
			break;
		// The hero is marked dead directly, without going through OnSetHeroAnimation, so no die
		// clip plays. The controller is then told the hero fell into the abyss.
		case Animation_GarenFall:
			currentHeroParameter.Hp = 0;
			heroState = HERO_STATE.die;
			GamePlayController.Instance.OnCurrentHeroDieInAbyss();
			break;
		case Animation_GarenHurt:
			break;
		case Animation_GarenDie:
			GamePlayController.Instance.OnCurrentHeroDie();
			break;
		case Animation_GarenIncome:
			UIGamePlayController.Instance.OnShowAllControllButton();
			// heroState is set to run first because OnSetHeroAnimation rejects every change while
			// the state is income. Without this, the idle request below would be ignored.
			heroState = HERO_STATE.run;
			OnSetHeroAnimation(HERO_STATE.idle, true);
			break;
		}
	}

	public override void OnSetHeroAnimation (HERO_STATE state, bool loop) {
		// A new state is applied only if it differs from the current one and the hero is neither
		// dead nor entering. Repeated attack and reborn requests are handled in the else branch.
		if (heroState != state && heroState != HERO_STATE.die && heroState != HERO_STATE.income) {
			switch (state) {
			case HERO_STATE.idle:
				OnPlayAnimationBody (Animation_GarenIdle, true, true);
				IsOnMove = false;
				break;
			case HERO_STATE.attack:			
				blockBullet1.SetActive(true);
				// Random.value above 0.5 picks atk2, otherwise atk1, so each is chosen about half
				// the time.
				if(UnityEngine.Random.value > 0.5f){
					OnPlayAnimationBody (Animation_GarenAttack2, false, true);
				}else
					OnPlayAnimationBody (Animation_GarenAttack1, false, true);		
				break;
			case HERO_STATE.run:
				OnPlayAnimationBody (Animation_GarenRun, true, true);
				IsOnMove = true;
				break;
			case HERO_STATE.skill1:
				OnPlayAnimationBody (Animation_GarenSkill1Start, false, true);
				break;
			case HERO_STATE.skill2:
				OnPlayAnimationBody (Animation_GarenSkill2Start, false, true);
				break;
			case HERO_STATE.skill3:
				OnPlayAnimationBody (Animation_GarenSkill3, false, true);
				break;
			case HERO_STATE.dash:
				OnPlayAnimationBody (Animation_GarenDash, false, true);
				break;
			case HERO_STATE.fall:
				OnPlayAnimationBody (Animation_GarenFall, false, true);
				break;
			case HERO_STATE.knockBack:
				OnPlayAnimationBody (Animation_GarenHurt, false, true);
				break;
			case HERO_STATE.hurt:
				// Hurt is skipped when CanDoSkill refuses. The early return also leaves heroState
				// unchanged.
				if(!CanDoSkill())
					return;
				OnPlayAnimationBody (Animation_GarenHurt, false, true);
				break;
			case HERO_STATE.income:
				OnPlayAnimationBody (Animation_GarenIncome, false, true);
				break;
			case HERO_STATE.die:
				OnPlayAnimationBody (Animation_GarenDie, false, true);
				break;
			}

			heroState = state;
		} else {
			// Re-requesting attack while already attacking replays a random attack clip. This is
			// how auto-attack chains.
			if (state == HERO_STATE.attack && heroState != HERO_STATE.die) {
				blockBullet1.SetActive (true);
				if(UnityEngine.Random.value > 0.5f){
					OnPlayAnimationBody (Animation_GarenAttack2, false, true);
				}else
					OnPlayAnimationBody (Animation_GarenAttack1, false, true);
				
				heroState = state;
			} else if (state == HERO_STATE.reborn) {
				heroState = HERO_STATE.income;
				OnPlayAnimationBody (Animation_GarenIncome, false, true);
			}
		}
	}
	#endregion


	#region Execute Result

	void ExecuteAttack () {
	}

	void ExecuteSkill1 () {
	}

	void ExecuteSkill2 () {
	}

	void ExecuteSkill3 () {
		// Hits every collider on the Enemy layer within skill 3's Range around the hero. Damage
		// comes from the current hero's GetDame, which is still in the skill3 state at this point.
		GamePlayController.Instance.OnShakeCmaera ();

		Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, heroUsingModel.GetSkillModelDataById(SkillID.GarenSkill3).Range, 1 << LayerMask.NameToLayer("Enemy"));
        if(cols.Length > 0){
			foreach(Collider2D col in cols){
				EnemyController enemy = col.GetComponent<EnemyController>();
				if(enemy != null){
					// Regular enemies are stunned for 1.5 seconds when Onhit returns true. Bosses
					// take damage and the effect but are never stunned.
					if(enemy.Onhit(GamePlayController.Instance.CurrentHero.GetDame(), true)){
                        enemy.OnStuned(1.5f);
					}
					SmartPool.Instance.Spawn(DataManager.Instance.GamePlayResource.PrefabEffectSkill3Garen, col.gameObject.transform.position, Quaternion.identity);
				}
				BossController boss = col.GetComponent<BossController>();
				if(boss != null){
					boss.Onhit(GamePlayController.Instance.CurrentHero.GetDame(), true);
					SmartPool.Instance.Spawn(DataManager.Instance.GamePlayResource.PrefabEffectSkill3Garen, col.gameObject.transform.position, Quaternion.identity);
				}
			}
      	}
	}
	#endregion
	
	#region Another
	
	void ShowSkillEffect(){
        Bone bone = OnGetBoneByName("wp");
        // The effect is spawned at the "wp" bone's world point, then parented to the hero with its
        // local position reset. It therefore ends up at the hero's origin and follows the hero.
        GameObject effect = SmartPool.Instance.Spawn(skillEffect, transform.TransformPoint(bone.WorldX, bone.WorldY, 0), Quaternion.identity);
        effect.transform.parent = transform;
        effect.transform.localPosition = Vector3.zero;
    }
	#endregion
	
}
