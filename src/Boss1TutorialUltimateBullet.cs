/*
 * Tutorial projectile that flies straight at the hero's position as it was at setup, kills the
 * hero on contact and despawns. Movement uses unscaled time, so it keeps flying while
 * Time.timeScale is 0. Its lifetime coroutine uses scaled time, so that countdown stalls while the
 * game is paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss1TutorialUltimateBullet : MonoBehaviour {
	public GameObject ExplosionEffect;
	protected Rigidbody2D _bulletrb;
	protected float _bulletspeed = 50;
	protected float _timedestroy;
	protected float Damage = 50;
	protected float TimeLive;
	protected SpriteRenderer spriteRenderer;
	private TrailRenderer trailRenderer;
	private ParticleSystem[] particleSystem;

	public bool ThroughEverything;
	protected bool isReflect;
	public GameObject EndingEfect;

	private Vector3 dir = new Vector3 ();

	public void ExcuteDamage () {
		Debug.Log ("ExcuteDamage");
		GamePlayController.Instance.CurrentHero.ForceDie ();
		(GamePlayController.Instance.CurrentHero as AsheController).KillAllDelayCall();
		// Restores normal time in case the tutorial had paused it.
		Time.timeScale = 1;
		SmartPool.Instance.Despawn (gameObject);
		SmartPool.Instance.Spawn (ExplosionEffect, GamePlayController.Instance.CurrentHero.transform.position, Quaternion.identity);
		SmartPool.Instance.Spawn (EndingEfect, GamePlayController.Instance.CurrentHero.transform.position, Quaternion.identity);
		SmartPool.Instance.Despawn (gameObject);
	}

	void Update () {
		// dir points from the hero to the bullet, so subtracting it moves the bullet toward the
		// hero.
		transform.position -= dir * Time.unscaledDeltaTime * _bulletspeed;
		// Contact is a 0.7-radius overlap on the Player layer, checked every frame rather than
		// through a trigger.
		if (Physics2D.OverlapCircle (gameObject.transform.position, 0.7f, 1 << LayerMask.NameToLayer ("Player")) != null) {
			ExcuteDamage ();
		}
	}

	public virtual void SetupBullet (float Damage, float TimeLive, float speed,bool ThroughEverything =false) {
		this.Damage = Damage;
		this.TimeLive = TimeLive;
		_bulletspeed = speed;
		StartCoroutine (DelayDestroy ());
		isReflect = false;
		this.ThroughEverything = ThroughEverything;
		// The direction is fixed at setup and does not follow the hero afterwards.
		dir = gameObject.transform.position - GamePlayController.Instance.CurrentHero.gameObject.transform.position;
		dir.Normalize ();
	}

	public virtual IEnumerator DelayDestroy () {
		yield return new WaitForSeconds (TimeLive);
		if (trailRenderer != null) {
			trailRenderer.Clear ();
		}
		SmartPool.Instance.Despawn (gameObject);
	}
}
