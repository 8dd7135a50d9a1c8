/*
 * Delayed damage area: its circle collider starts disabled, is enabled after a DOTween delay,
 * damages the player once and is despawned when TimeLive ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Boss2BulletSkill3 : MonoBehaviour {
	private CircleCollider2D damageArea;
	private float Damage;
	private float TimeLive;
	private float DelayDamageTrigger = 0;

	void Awake () {
		damageArea = this.gameObject.GetComponent<CircleCollider2D> ();
		// Starting disabled means the area can only hurt after a SetUpdate or SetUpdata call.
		damageArea.enabled = false;
	}

	void OnTriggerEnter2D (Collider2D target) {
		if (target.tag == "Player") {
			target.GetComponent<HeroController> ().OnHit (Damage, false);
			// Disabling the collider on the first hit limits damage to one hit per activation.
			damageArea.enabled = false;
		}
	}

	public void SetUpdate (float damage, float TimeLive) {
		this.Damage = damage;
		this.TimeLive = TimeLive;
		DelayDamageTrigger = 0;
		StartCoroutine (DelayDestroy ());
		// With a delay of 0, the collider turns on at the tween's first update; passing false
		// makes the delay follow Time.timeScale.
		DOVirtual.DelayedCall (DelayDamageTrigger, delegate () {
			damageArea.enabled = true;
		}, false);
	}

	public void SetUpdata (float damage, float TimeLive, float DelayDamageTrigger) {
		this.Damage = damage;
		this.TimeLive = TimeLive;
		this.DelayDamageTrigger = DelayDamageTrigger;
		StartCoroutine (DelayDestroy ());
		DOVirtual.DelayedCall (DelayDamageTrigger, delegate () {
			damageArea.enabled = true;
		}, false);
	}

	public virtual IEnumerator DelayDestroy () {
		yield return new WaitForSeconds (TimeLive);
		// Turned off before returning to the pool, so a reused instance stays harmless until it is
		// set up again.
		damageArea.enabled = false;
		SmartPool.Instance.Despawn (gameObject);
	}
}
