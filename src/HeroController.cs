/*
 * Drives a player hero on a 2D map: it reads the on-screen joystick to move, dash and rotate,
 * keeps HP, mana and defence in a current parameter set measured against a default one, and counts
 * down cooldowns, slows, stuns and knockbacks. FixedUpdate runs at most one motion mode per
 * physics step, in the order dash, knockback, stun, then normal movement. Update ticks timers and
 * regeneration, and LateUpdate looks for water or pits under the hero. SetUpHeroData must run
 * before these per-frame methods, because they read the current parameter set it creates.
 * Animation, attack and skill methods are virtual hooks that this class calls but leaves empty.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Spine.Unity;
using Spine;
using DG.Tweening;

public class HeroController : MonoBehaviour
{
	[SerializeField]
	public HeroParameter heroParameterDefault = new HeroParameter();
	public HeroUsingModel heroUsingModel;
	/// <summary>
	/// Read by CanDoSkill, FixedUpdate and the ground check to decide what the hero may do; this
	/// class only writes it directly when the hero falls into water.
	/// </summary>
	public HERO_STATE heroState = HERO_STATE.income;
	public SeekZoneController seekZoneController;
	public Sprite[] spriteSkillDirection;
	public Sprite iconAttack;
	public bool lockRotateByJoystick;
	public bool suspendRotateHero;
	public bool IsOnMove;
	/// <summary>
	/// Seconds left before another dash; OnDash sets it to 5 and Update counts it down to 0.
	/// </summary>
	public float cooldownDash;
	public int ActiveSwitchCode;
	public float AddDamageValue;

	public AudioClip acDash;
	public AudioClip acWalk;

	public float AddedDamage;
	/// <summary>
	/// Set by a switch's trigger while the hero stands inside it and cleared on exit;
	/// OnActiveSwitch forwards to it.
	/// </summary>
	public IActiveable activeItem; 

	/// <summary>
	/// Working copy of the stats that damage, regeneration and slows change; heroParameterDefault
	/// keeps the maxima used for clamping and percentages.
	/// </summary>
	protected HeroParameter currentHeroParameter;
	protected Rigidbody2D playerRigidbody;
	protected Transform pointShoot;
	protected Transform Spell_DragTarget;
	protected GameObject Region_Attack;
	public SkeletonAnimation skeletonAnimation;
	protected GameObject Spell_Drag;
	protected GameObject Spell_Direction;
	protected bool canShowRegion_Attack;
	private LayerMask layerMaskWaters;
	private LayerMask layerMaskAbyss;
	private LayerMask layerWaterAbyssBridge;
	protected float Spell_DragScale;
	protected bool isDashing;
	protected bool isKnockBack;
	protected bool isStuned;
	protected bool isSlow;
	/// <summary>
	/// Knockback pushes the hero opposite to this vector, not along it.
	/// </summary>
	private Vector3 vector3knocBack = Vector3.zero;
	private float countKnockBack;
	private float countStuned;
	private float countSlow;

	public float[] cooldownSkill = new float[5];

	public float _movespeed;
	private Vector3 moveTarget = Vector3.zero;
	/// <summary>
	/// Longest dash in world units, shortened by OnDash if an obstacle is in the way.
	/// </summary>
	private float dashDistance = 4.0f;

	/// <summary>
	/// Two slots, so the ground check sees at most two overlapping water, abyss, bridge or respawn
	/// colliders.
	/// </summary>
	private Collider2D[] groundHits = new Collider2D[2];
	private int groundHitCount;
	private Vector3 tempDirection = Vector3.zero;
	public Vector3 VectorVelocity{
		get{
			return _moveVector;
		}
	}
	public Vector3 _moveVector;
	private bool _ignoreJoystick;

	private GameObject HealingEffect;
	/// <summary>
	/// LateUpdate increments this until it passes 200, and only then starts checking the ground, so
	/// the hero gets that many frames of grace after spawning.
	/// </summary>
	private float skippedGroundChecks;

	public bool ignoreJoystick{
		get{
			return _ignoreJoystick;
		}	
		// Setting this to true also zeroes the rigidbody velocity, so no leftover physics motion
		// continues while input is ignored.
		set{
			if(value)
			{
				playerRigidbody.velocity = Vector2.zero;
			}
			_ignoreJoystick = value;
		}
	}

	void Awake()
	{
		seekZoneController = GetComponentInChildren<SeekZoneController> ();
		// Child objects are looked up by name, so the hero prefab must contain Head,
		// Region_Attack, Spell_Drag and Spell_Direction; pointShoot is simply the first child.
		skeletonAnimation = gameObject.transform.Find ("Head").GetComponent<SkeletonAnimation> ();
		Region_Attack = gameObject.transform.Find ("Region_Attack").gameObject;
		Spell_Drag = gameObject.transform.Find ("Spell_Drag").gameObject;
		Spell_DragTarget = Spell_Drag.transform.GetChild (0);
		Spell_Direction = gameObject.transform.Find ("Spell_Direction").gameObject;
		playerRigidbody = gameObject.GetComponent<Rigidbody2D> ();
		pointShoot = gameObject.transform.GetChild (0).gameObject.transform;
		layerMaskAbyss = 1<<LayerMask.NameToLayer("Abyss");
		layerMaskWaters = 1<<LayerMask.NameToLayer("Waters");
		// Combined mask for the ground check in LateUpdate: a hit on any of these four layers is
		// reported.
		layerWaterAbyssBridge = (1<< LayerMask.NameToLayer("Waters")) | (1 << LayerMask.NameToLayer("Abyss")) | (1 << LayerMask.NameToLayer("Bridge")) | (1 << LayerMask.NameToLayer("ReSpawPos"));
	}

	protected virtual void Start()
	{
		acDash = AssetBundleController.Instance.LoadFromBundleSound("0_flash");

		skeletonAnimation.skeletonDataAsset = AssetBundleController.Instance.OnGetSkeletonHeroDataAsset(heroUsingModel.type);
		skeletonAnimation.Initialize (true);
		// Tutorial chapter 0 always uses skin6; otherwise the skin name follows the promote level,
		// e.g. level 2 gives "skin2".
		if(DataManager.Instance.TutorialChap == 0){
			skeletonAnimation.skeleton.SetSkin ("skin6");
		}else{
			skeletonAnimation.skeleton.SetSkin ("skin" + heroUsingModel.levelPromote);
		}

		// Spine events and completions are routed to the virtual handlers so subclasses can react
		// to their own animations.
		skeletonAnimation.AnimationState.Event += OnHandleEventBody;
		skeletonAnimation.AnimationState.Complete += OnAnimationComplete;
	}



	public void OnActiveSwitch()
	{
		if(activeItem != null)
		{
			activeItem.OnActive();
		}
	}

	public void OnTeleport(TeleportScript ts)
	{
		Debug.Log (" OnTeleport(TeleportScript ts)");
		var sr = ts.gameObject.GetComponent<SpriteRenderer>();
		
		if(sr != null)
		{
			// A teleport whose sprite name contains "up" drops the hero 0.7 units below it; any
			// other sprite places the hero 0.7 units to its left, and a teleport without a
			// SpriteRenderer puts the hero exactly on it.
			if(sr.sprite.name.Contains("up")){
				gameObject.transform.position = new Vector3(ts.gameObject.transform.position.x, ts.gameObject.transform.position.y - 0.7f, gameObject.transform.position.z);
			}else{
				gameObject.transform.position = new Vector3(ts.gameObject.transform.position.x - 0.7f, ts.gameObject.transform.position.y, gameObject.transform.position.z);
			}
		}else{
			gameObject.transform.position = ts.gameObject.transform.position;
		}
		ts.CanUse = false;
	}

	public void OnDash()
	{
		// Locks attack, hero switching and every skill button until OnStopDash unlocks them.
		cooldownDash = 5;
		UIGamePlayController.Instance.OnLockAttack (true);
		UIGamePlayController.Instance.OnLockSwitchHero (true);

		for (int i = 0; i < UIGamePlayController.Instance.sbcSkill.Length; i ++) {
			UIGamePlayController.Instance.OnLockSkill (i + 1, true);
		}

		isDashing = true;
		// The DashTime layer is restored to Player in OnStopDash.
		gameObject.layer = LayerMask.NameToLayer ("DashTime");
		GamePlayController.Instance.ShowEffectDashStart (transform.position, transform.rotation);

		tempDirection.x = UIGamePlayController.Instance.joystick.Horizontal;
		tempDirection.y = UIGamePlayController.Instance.joystick.Vertical;
		// Joystick input is clamped to unit length; with no input the dash goes along the hero's
		// facing (transform.up).
		if (tempDirection.magnitude > 1f)
		{
			tempDirection.Normalize();
		}
		_moveVector = tempDirection;

		if(_moveVector.x == 0 && _moveVector.y == 0)
		{
			_moveVector = gameObject.transform.up;
		}

		moveTarget = gameObject.transform.position + _moveVector * dashDistance;

		// Stone, Tree or Trap colliders on the path shorten the dash to the hit point, e.g. a tree
		// 2.5 units ahead turns a 4-unit dash into 2.5.
		RaycastHit2D hit = Physics2D.Raycast(gameObject.transform.position, _moveVector, dashDistance, (1<<LayerMask.NameToLayer("Stone")) | (1<<LayerMask.NameToLayer("Tree")) | (1<<LayerMask.NameToLayer("Trap")));
		if(hit.collider != null)
		{
			moveTarget = new Vector3(hit.point.x, hit.point.y, 0f);
		}

		OnSetHeroAnimation(HERO_STATE.dash, true);

		SoundController.Instance.PlaySound (acDash);
	}

	public void RotatePlayerByJoystick(float alpha)
	{
		if (!suspendRotateHero && !lockRotateByJoystick) {
			Quaternion target = Quaternion.Euler (0, 0, alpha);
			// Lerp clamps t to 1, so the rotation snaps straight to the joystick angle.
			transform.rotation = Quaternion.Lerp (transform.rotation, target, (50));
		}
	}
		
	public void RotatePlayerBySeekZone()
	{
		if (!suspendRotateHero) {
			// The target is expressed in the hero's local space and turned by 90 degrees because
			// the hero faces along its local up; RotateTowards caps each call at 25 degrees, so
			// large turns take several calls.
			Vector3 relative = seekZoneController.Postarget () - transform.position;
			relative = transform.InverseTransformDirection (relative);
			float angle = Mathf.Atan2 (relative.y, relative.x) * Mathf.Rad2Deg;
			angle -= 90;
			Quaternion target = Quaternion.Euler (0, 0, angle);
			target = Quaternion.RotateTowards (Quaternion.identity, target, 25);
			transform.rotation = target * transform.rotation;
		}
	}
		
	public void ShowRegion()
	{
		if(canShowRegion_Attack)
		{
		}
	}

	public void HideRegion()
	{
	}

	public virtual void OnStop()
	{
		playerRigidbody.velocity = Vector2.zero;
		// A running hero is switched to idle; in any other state only the move flag is cleared, so
		// the current animation is not interrupted.
		if (heroState == HERO_STATE.run) {
			OnSetHeroAnimation (HERO_STATE.idle, true);
		} else {
			IsOnMove = false;
		}
	}

	public virtual void OnMove()
	{
		if (heroState == HERO_STATE.idle) {
			OnSetHeroAnimation (HERO_STATE.run, true);
			OnSetAnimationBodySpeed (1.0f);
		} else {
			IsOnMove = true;
		}
	}

    

	public void SetUpHeroData()
	{
		_movespeed = heroParameterDefault.Speed;
		// Seek range 5 gives the attack region its normal scale 1; range 10 doubles it.
		float scaleRate = heroParameterDefault.SeekRange / 5;
		currentHeroParameter = ToolsHelper.Clone (heroParameterDefault);
		Region_Attack.transform.localScale = new Vector3 (scaleRate, scaleRate, 0);
		canShowRegion_Attack = true;
		OnSuspendRotateHero (false);
		acWalk = AssetBundleController.Instance.LoadFromBundleSound ("0_" + heroUsingModel.type.ToString () + "walk");
		AddDamageValue = DataManager.Instance.dataGameConfig.GetAddDamageDataByType (heroUsingModel.type);
	}

	public virtual void OnShowSkillDrag(SkillID SkillID, bool active)
	{
		
	}

	public virtual float GetDame()
	{
		return UnityEngine.Random.Range(heroParameterDefault.MinDamage, heroParameterDefault.MaxDamage) + AddedDamage;
	}

	public virtual void OnShowSkillDirection(SkillID SkillID, bool active)
	{
		
	}

	public virtual void OnAttack()
	{
		
	}

	public virtual void OnHit(float damage, bool canBeMissed = false)
	{
		if (GamePlayController.Instance.gameState == GAME_STATE.playing && !DataManager.Instance.immortal) {
			// Range(0, 10000) yields 0 to 9999, so an EvasionRate of 0.25 misses when the roll is
			// below 2500, a 25% chance; damage is ignored entirely unless the game is playing and
			// immortality is off.
			if (canBeMissed && ((UnityEngine.Random.Range (0, 10000) < ((currentHeroParameter.EvasionRate) * 10000)))) {
				//Miss
				GamePlayController.Instance.ShowTextMiss (this.gameObject.transform);
			} else {
				AddCurrentHP (-damage);
			}
		}
	}

	public virtual bool OnSkill(SkillID skillID)
	{
		return false;
	}

	public virtual bool OnAutoCastSkill(SkillID skillID)
	{
		return false;
	}

	private void OnPickUpItem(InGameItemModel item)
	{ 
		switch(item.ItemType)
		{
			case INGAME_ITEM_TYPE.gold:
			break;
			case INGAME_ITEM_TYPE.star:
			break;

			case INGAME_ITEM_TYPE.blood1:
			break;
			case INGAME_ITEM_TYPE.mana1:
			break;
		}
	}

	public void OnFinishCastSkill()
	{
		UIGamePlayController.Instance.joystick.IsRotation = false;
	}

	public void OnSLowByQuickSand(float percent)
	{
		// Quicksand multiplies speed on entry and divides on exit, e.g. 6 × 0.5 = 3, then 3 / 0.5
		// = 6; the exit is capped at the default speed.
		_movespeed *= percent;
	} 

	public void OnUnSLowByQuickSand(float percent)
	{
		_movespeed /= percent;
		if(_movespeed > heroParameterDefault.Speed)
		{
			_movespeed = heroParameterDefault.Speed;
		}
	} 

	public void OnSlowByPercent(float percent, float time)
	{
		isSlow = true;
		countSlow = time;
		// Update restores the default speed when countSlow runs out, rather than dividing by
		// percent.
		_movespeed *= percent;
	} 
		
	public void OnStuned(float sec)
	{
		OnSetHeroAnimation (HERO_STATE.stuned, true);
		isStuned = true;
		OnSuspendRotateHero (true);
		countStuned = sec;
	}

	public void OnKnockBack(Vector3 _dir)
	{
		OnKnockBackStart ();

		OnSetHeroAnimation (HERO_STATE.knockBack, true);

		countKnockBack = 0.3f;
		vector3knocBack = _dir;
		isKnockBack = true;
	}
 
	public void OnKnockBack()
	{
		OnKnockBackStart ();

		OnSetHeroAnimation (HERO_STATE.knockBack, true);

		countKnockBack = 0.3f;
		vector3knocBack = gameObject.transform.up;
		isKnockBack = true;
	}

	public virtual void OnKnockBackStart()
	{

	}

	public virtual void OnKnockBackEnd()
	{
		OnResetAllFlag ();
		isKnockBack = false;
	}

	public virtual void OnStunedEnd()
	{
		OnSuspendRotateHero (false);
		OnResetAllFlag ();
		isStuned = false;
		if (!IsOnMove) {
			OnSetHeroAnimation (HERO_STATE.idle, true);
		} else {
			OnSetHeroAnimation (HERO_STATE.run, true);
		}
	}

	public void OnResetAllFlag()
	{
		seekZoneController._isUsingSkill = false;
		OnSuspendRotateHero (false);
	}

	public float OnGetCurrentMana()
	{
		return currentHeroParameter.Mana;
	}

	public float OnGetPercentCurrentDef()
	{
		// Each percentage divides the current value by its default maximum, e.g. 30 HP of 120
		// gives 0.25.
		return currentHeroParameter.Def  / heroParameterDefault.Def;
	}

	public float OnGetPercentCurrentMana()
	{
		return currentHeroParameter.Mana  / heroParameterDefault.Mana;
	}

	public string OnGetStringCurrentMana()
	{
		return string.Format("{0}/{1}", (int)currentHeroParameter.Mana,heroParameterDefault.Mana);
	}

	public float OnGetPercentCurrentHP()
	{
		return currentHeroParameter.Hp / heroParameterDefault.Hp;
	}

	public string OnGetStringCurrentHP()
	{
		return string.Format("{0}/{1}", (int)currentHeroParameter.Hp, (int)heroParameterDefault.Hp);
	}

	public void MoveSkillDragTarget(float y)
	{
		// Maps the drag input y onto a local offset of up to 4.88 units along the drag indicator.
		Spell_DragTarget.localPosition = new Vector3 (Spell_DragTarget.localPosition.x, y * 4.88f, Spell_DragTarget.localPosition.z);
	}

	public Sprite OnGetIconSkill(int slot)
	{
		return DataManager.Instance.uiResource.GetIconSkill (heroUsingModel.type, slot);
	}

	public Bone OnGetBoneByName(string name)
	{
		return skeletonAnimation.Skeleton.FindBone (name);
	}

	public void OnSuspendRotateHero(bool bLock)
	{
		suspendRotateHero = bLock;
	}

	public void OnSetHeroUsingModel()
	{
		DataManager.Instance.HeroUsed.ResetHeroParametter();
		heroUsingModel = ToolsHelper.Clone<HeroUsingModel>(DataManager.Instance.HeroUsed);
		heroParameterDefault = ToolsHelper.Clone (heroUsingModel.heroParameter);
	}

	public void OnSetHeroUsingModel(HeroUsingModel hum)
	{
		heroUsingModel = ToolsHelper.Clone<HeroUsingModel>(hum);
		heroParameterDefault = ToolsHelper.Clone (heroUsingModel.heroParameter);
	}

	public void AddCurrentMana(float value)
	{
		// In tutorial chapter 0 mana is never added, but the value is still clamped to 0 … max.
		if (DataManager.Instance.TutorialChap != 0) {
			currentHeroParameter.Mana += value;
		}
		if (currentHeroParameter.Mana <= 0) 
		{
			currentHeroParameter.Mana = 0;
		}

		if (currentHeroParameter.Mana >= heroParameterDefault.Mana) {
			currentHeroParameter.Mana = heroParameterDefault.Mana;
		}
	}

	protected void AddCurrentDef(float value)
	{
		currentHeroParameter.Def += value;
		if (currentHeroParameter.Def <= 0) 
		{
			currentHeroParameter.Def = 0;
		}

		if (currentHeroParameter.Def >= heroParameterDefault.Def) {
			currentHeroParameter.Def = heroParameterDefault.Def;
		}
	}

	public void ForceDie()
	{
		skeletonAnimation.IgnoreTimeScale = true;
		skeletonAnimation.timeScale = 1f;
		OnSetHeroAnimation (HERO_STATE.die, false);
	}

	public void OnHitIntoHP(float value)
	{
		currentHeroParameter.Hp += (int)value;
		if (currentHeroParameter.Hp <= 0)
		{
			currentHeroParameter.Hp = 0;
			OnSetHeroAnimation (HERO_STATE.die, false);
		}

	}

	/// <summary>
	/// Returns false once HP reaches its maximum; otherwise starts a looping heal effect once,
	/// parented to the hero, that HideHealingEffect later lets finish and despawn.
	/// </summary>
	public bool GainHP(float value)
	{
		currentHeroParameter.Hp += (int)value;
		if (currentHeroParameter.Hp >= heroParameterDefault.Hp) {
			currentHeroParameter.Hp = heroParameterDefault.Hp;
			return false;
		}
		if(HealingEffect == null)
		{
			HealingEffect = GamePlayController.Instance.ShowEffectCollectHP (this.gameObject.transform.position, Quaternion.identity);
			ParticleSystem[] ps = HealingEffect.GetComponentsInChildren<ParticleSystem> ();
			HealingEffect.GetComponent<AutoDespawnParticle> ().enabled = false;
			for (int i = 0; i < ps.Length; i++) {
				var psmain = ps[i].main;
				psmain.loop = true;

			}
			HealingEffect.transform.SetParent (this.gameObject.transform);
			HealingEffect.transform.localPosition = Vector3.zero;
		}

		return true;
	}
	public void HideHealingEffect()
	{
		// Expects GainHP to have created HealingEffect first.
		ParticleSystem[] ps = HealingEffect.GetComponentsInChildren<ParticleSystem> ();
		for (int i = 0; i < ps.Length; i++) {
			var psmain = ps[i].main;
			psmain.loop = false;
		}
		HealingEffect.GetComponent<AutoDespawnParticle> ().enabled = true;
	}

	public void AddCurrentHP(float value)
	{
		//Damage on Character
		if(value > 0)
		{
			currentHeroParameter.Hp += (int)value;
			if (currentHeroParameter.Hp >= heroParameterDefault.Hp)
			{
				currentHeroParameter.Hp = heroParameterDefault.Hp;
			}
		}
		else
		{
			// Defence absorbs a hit it fully exceeds; otherwise the remainder goes to HP and
			// defence is emptied. Def 10 with value -4 leaves Def 6; with value -15 HP loses 5 and
			// Def becomes 0.
			if(currentHeroParameter.Def > Mathf.Abs(value) && value < 0)
			{
				currentHeroParameter.Def += value;
			}
			else //attack
			{
				currentHeroParameter.Hp += (int)(value + currentHeroParameter.Def);
				currentHeroParameter.Def = 0;
				if (currentHeroParameter.Hp <= 0)
				{
					currentHeroParameter.Hp = 0;
					OnSetHeroAnimation (HERO_STATE.die, false);
				}
				if (currentHeroParameter.Hp >= heroParameterDefault.Hp)
				{
					currentHeroParameter.Hp = heroParameterDefault.Hp;
				}
			}
		}

		if(value > 0)
		{
			GamePlayController.Instance.ShowLostHp (value, gameObject.transform, Color.green);
		}
		else
		{
			GamePlayController.Instance.ShowLostHp (value, gameObject.transform, Color.red);
		}

	}

	public virtual bool CanDoSkill()
	{
		return ((heroState == HERO_STATE.income) || (heroState == HERO_STATE.run) || (heroState == HERO_STATE.idle) || heroState == HERO_STATE.attack);
	}

	void Update ()
	{
		// Cooldowns tick down in real frame time and are snapped to 0 once they go negative.
		for (int i = 0; i < cooldownSkill.Length; i++) {
			if (cooldownSkill [i] > 0) {
				cooldownSkill [i] -= Time.deltaTime;
			} else if(cooldownSkill [i] < 0f){
				cooldownSkill [i] = 0f;
			}
		}
		if (cooldownDash > 0) {
			cooldownDash -= Time.deltaTime;
		} else if(cooldownDash < 0f){
			cooldownDash = 0f;
		}

		// Mana and defence regenerate per second, clamped to their maxima by the Add methods.
		if(currentHeroParameter.Mana < heroParameterDefault.Mana)
		{
			AddCurrentMana (currentHeroParameter.ManaRegen * Time.deltaTime);
		}

		if(currentHeroParameter.Def < heroParameterDefault.Def)
		{
			AddCurrentDef (currentHeroParameter.DefRegen * Time.deltaTime);
		}

		if(isSlow)
		{
			countSlow -= Time.deltaTime;
			if(countSlow <= 0)
			{
				isSlow = false;
				_movespeed = heroParameterDefault.Speed;
			}

		}
	}

	void LateUpdate()
	{
		// The check is skipped while dashing or already falling into water, so a dash can cross
		// water.
		if (heroState != HERO_STATE.dash && heroState != HERO_STATE.fallIntoWater && skippedGroundChecks > 200f) {
			groundHitCount = Physics2D.OverlapCircleNonAlloc(transform.position, 0.25f, groundHits, layerWaterAbyssBridge);	
				
			// A bridge over the water or the pit holds the hero up, whichever of the two the query found first.
			for (int i = 1; i < groundHitCount; i++) {
				if (groundHits [i].gameObject.layer == LayerMask.NameToLayer ("Bridge")) {
					groundHits [0] = groundHits [i];
				}
			}
			if (groundHitCount > 0) {
				if (groundHits [0].gameObject.tag == "Water") {
					heroState = HERO_STATE.fallIntoWater;
					GamePlayController.Instance.ShowDropInWaterEffect (transform.position);
					// The hero is hidden and moved to the respawn point, then after 0.5 s of
					// scaled time reactivated with 10% of max HP as damage; OnHit is called
					// without canBeMissed, so this damage cannot be evaded.
					gameObject.SetActive (false);
					transform.position = GamePlayController.Instance.reSpawnPos;
					DOVirtual.DelayedCall (0.5f, () => {
						gameObject.SetActive (true);				
						if (!IsOnMove) {
							OnSetHeroAnimation (HERO_STATE.idle, true);
						} else {
							OnSetHeroAnimation (HERO_STATE.run, true);
						}

						OnHit (0.1f * heroParameterDefault.Hp);
						OnResetAllFlag ();

					}, false);
				} else if (groundHits [0].gameObject.tag == "Pit") {
					// Falling into a pit is flagged on the game controller so OnReBorn later moves
					// the hero back to the respawn point.
					GamePlayController.Instance.DieInWatterOrAby = true;
					OnSetHeroAnimation (HERO_STATE.fall, false);
				}
			}
		} else {
			skippedGroundChecks++;
		}
	}

	public void OnReBorn()
	{
		if (GamePlayController.Instance.DieInWatterOrAby) {
			transform.position = GamePlayController.Instance.reSpawnPos;
		}
		skeletonAnimation.IgnoreTimeScale = true;
		OnSetHeroAnimation (HERO_STATE.reborn, false);
		// Revives with a third of maximum HP; AddCurrentDef(0) only clamps defence into range.
		AddCurrentHP (heroParameterDefault.Hp / 3f);
		AddCurrentDef(0);
		Time.timeScale = 1f;
	}

	protected virtual void OnHandleEventBody(Spine.TrackEntry trackEntry, Spine.Event e)
	{
		
	}

	protected virtual void OnAnimationComplete (Spine.TrackEntry trackEntry)
	{
	}

	public virtual void OnSetHeroAnimation(HERO_STATE state, bool loop)
	{

	}

	protected string GetCurrentAimationName()
	{
		return skeletonAnimation.AnimationName;
	}

	protected void OnPlayAnimationBody(string animationName, bool loop, bool resetAnimation = true)
	{
		if(resetAnimation)
		{
			// Resetting the pose and clearing tracks first keeps bones keyed by the previous
			// animation from staying in their old positions.
			skeletonAnimation.Skeleton.SetToSetupPose ();
			skeletonAnimation.AnimationState.ClearTracks ();
		}

		skeletonAnimation.AnimationState.SetAnimation (0, animationName, loop);
		skeletonAnimation.timeScale = 1.0f;
	}

	protected void OnSetAnimationBodySpeed(float timeScale = 1.0f)
	{
		if (skeletonAnimation.timeScale != timeScale) {
			skeletonAnimation.timeScale = timeScale;
		}
	}

	private void OnCollisionEnter2D(Collision2D target)
	{
		// A dash ends early on hitting these tags; while still touching, only Tree and Wall end
		// it.
		if (heroState == HERO_STATE.dash) {
			
			if (target.collider.tag == "Tree" || target.collider.tag == "Wall" || target.collider.tag == "Explosion" || target.collider.tag == "ObjBarrel")
			{
				StartCoroutine (OnStopDash());
			}
		}


		if (target.collider.tag == "IngameItem") {
			InGameItemController itemController = target.gameObject.GetComponent<InGameItemController> ();

			OnPickUpItem (itemController.igiModel);
			itemController.OnCollected ();	
		}
	}

	private void OnCollisionStay2D(Collision2D target)
	{
		if (heroState == HERO_STATE.dash) {
			if (target.collider.tag == "Tree" || target.collider.tag == "Wall")
			{
				StartCoroutine (OnStopDash());
			}
		}
	}

	private void FixedUpdate()
	{
		if (GamePlayController.Instance.gameState == GAME_STATE.playing) {
			if (!isDashing)
			{
				if (!isKnockBack)
				{
					if (!isStuned)
					{
						// Priority per physics step is dash, then knockback, then stun countdown,
						// then joystick movement; stun time is counted in fixed steps.
						if (IsOnMove && !ignoreJoystick && heroState != HERO_STATE.die && heroState != HERO_STATE.fall) {
							MovePlayer ();
						}
					}
					else
					{
						countStuned -= Time.fixedDeltaTime;
						if(countStuned <= 0)
						{
							OnStunedEnd();
						}
					}

				}
				else
				{
					DoKnockBack();
				}
					
			}
			else
			{
				DashPlayer ();
			}
		}
	}

	void DashPlayer()
	{
		// Each step covers a fraction fixedDeltaTime × 11 of the remaining distance, 22% with the
		// default 0.02 s step, so a full 4-unit dash shrinks below the 0.2 stop distance after
		// about 13 steps.
		transform.position = Vector3.Lerp(transform.position, moveTarget, Time.fixedDeltaTime * 11);
		if(Mathf.Abs( Vector3.Distance(gameObject.transform.position, moveTarget))<= 0.2f)
		{
			Debug.Log("onStopDash");
			StartCoroutine (OnStopDash ());
		}

	}

	IEnumerator OnStopDash()
	{
		// Waiting for the end of the frame lets the current physics and collision callbacks finish
		// before the hero leaves the dash layer.
		yield return new WaitForEndOfFrame ();

		playerRigidbody.velocity = Vector2.zero;

		this.gameObject.layer = LayerMask.NameToLayer ("Player");
		isDashing = false;

		UIGamePlayController.Instance.OnLockAttack (false);
		UIGamePlayController.Instance.OnLockSwitchHero (false);


		for (int i = 0; i < UIGamePlayController.Instance.sbcSkill.Length; i ++) {
			UIGamePlayController.Instance.OnLockSkill (i + 1, false);
		}
		if (!IsOnMove) {
			OnSetHeroAnimation (HERO_STATE.idle, true);
		} else {
			OnSetHeroAnimation (HERO_STATE.run, true);
		}

	}

	void MovePlayer()
	{
		if (!IsOnMove) {
			if (heroState != HERO_STATE.run)
			{
				OnSetHeroAnimation (HERO_STATE.run, true);
			}

		}

		tempDirection.x = UIGamePlayController.Instance.joystick.Horizontal;
		tempDirection.y = UIGamePlayController.Instance.joystick.Vertical;
		if (tempDirection.magnitude > 1f)
		{
			tempDirection.Normalize();
		}
		_moveVector = tempDirection;

		// Target is one step of speed × fixedDeltaTime ahead, e.g. speed 5 at full joystick moves
		// 0.1 units; Lerp with t = speed clamps to 1 for speeds of 1 or more, landing exactly on
		// it.
		moveTarget.x = transform.position.x + _moveVector.x * _movespeed * Time.fixedDeltaTime;
		moveTarget.y = transform.position.y +_moveVector.y * _movespeed * Time.fixedDeltaTime;
		transform.position = Vector3.Lerp(transform.position, moveTarget, _movespeed);
	}

	private void DoKnockBack()
	{
		Vector3 _dir = new Vector3(-vector3knocBack.x, -vector3knocBack.y, vector3knocBack.z);
		_moveVector = _dir.normalized;
		moveTarget.x = transform.position.x + _moveVector.x * _movespeed * Time.fixedDeltaTime;
		moveTarget.y = transform.position.y + _moveVector.y * _movespeed * Time.fixedDeltaTime;
		transform.position = Vector3.Lerp(transform.position, moveTarget, _movespeed);

		// Knockback lasts 0.3 s at the hero's current move speed.
		countKnockBack -= Time.fixedDeltaTime;

		if(countKnockBack <= 0)
		{
			OnKnockBackEnd ();
		}
	}

	protected Vector3 OnGetClosestTarget()
	{
		Vector3 vector3Target;
		if(seekZoneController.targetEnemy != null)
		{
			vector3Target = seekZoneController.targetEnemy.transform.position;
		}
		else
		{
			// With no enemy in the seek zone an infinite vector is returned, which callers can
			// test for.
			vector3Target = new Vector3(Mathf.Infinity, Mathf.Infinity, Mathf.Infinity);
		}
		return vector3Target;
	}

	protected void Face2Target(Vector3 target)
	{
		Vector3 relative = target - transform.position;
		relative = transform.InverseTransformDirection (relative);
		float angle = Mathf.Atan2 (relative.y, relative.x) * Mathf.Rad2Deg;
		// Same turn as RotatePlayerBySeekZone but applied in full, with no per-call limit.
		Quaternion turn = Quaternion.Euler (0, 0, angle - 90);
		transform.rotation = turn * transform.rotation;
	}
}
