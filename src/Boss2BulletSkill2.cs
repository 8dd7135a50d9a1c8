/*
 * Boss projectile pushed once along its local up axis at setup. Hitting the player deals full
 * Damage and explodes. Hitting a tree or wall, or reaching the end of TimeLive, explodes it into a
 * ring of 12 BulletEnemy shots, each given SplitDamage, a 2 s life and SplitSpeed. Every path
 * despawns the object to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Boss2BulletSkill2 : Bullet {
	public float SplitDamage;
	public float SplitSpeed;
	public GameObject subBullet;

	public void OnTriggerEnter2D (Collider2D target) {
		if (target.gameObject.GetComponent<Collider2D> ()) {
			if (target.gameObject.tag == "Player") {
				ExcuteFullDamage (target);
			}
			// This check is separate from the Player check, so a collider tagged both ways would
			// run both paths.
			if (target.tag == "Tree" || target.tag == "Wall") {
				ExcuteDamage (target);
			}
		}
	}

	public override void ExcuteDamage (Collider2D target) {
		SmartPool.Instance.Despawn (gameObject);
		SmartPool.Instance.Spawn (ExplosionEffect, target.transform.position, Quaternion.identity);
		SmartPool.Instance.Despawn (gameObject);
		// Angles step 30° apart over 12 shots, covering the full circle; with z = 90 they run 90,
		// 60, … down to -240.
		for (int i = 0; i < 12; i++) {
			// Sub-bullets start at this object's position, which is still readable after the
			// despawn calls above.
			GameObject splitShot = SmartPool.Instance.Spawn (subBullet, transform.position, Quaternion.Euler (0, 0, transform.rotation.eulerAngles.z - 30 * i));
			splitShot.GetComponentInChildren<BulletEnemy> ().SetupBullet (SplitDamage, 2, SplitSpeed, false);
		}
	}

	public void ExcuteFullDamage (Collider2D target) {
		// Requires the player object to carry a HeroController.
		target.gameObject.GetComponent<HeroController> ().OnHit (Damage, false);
		SmartPool.Instance.Despawn (gameObject);
		SmartPool.Instance.Spawn (ExplosionEffect, target.transform.position, Quaternion.identity);
		SmartPool.Instance.Despawn (gameObject);
	}

	public void SetupBullet (float Damage, float TimeLive, float speed, float splitDame, float SplitSpeed, bool through = false) {
		this.Damage = Damage;
		this.TimeLive = TimeLive;
		_bulletspeed = speed;
		this.SplitDamage = splitDame;
		this.SplitSpeed = SplitSpeed;
		// A single push in ForceMode2D.Force; no per-frame movement code exists in this class.
		_bulletrb.AddForce (transform.up * _bulletspeed, ForceMode2D.Force);
		StartCoroutine (DelayDestroy ());
		isReflect = false;
	}

	public override IEnumerator DelayDestroy () {
		yield return new WaitForSeconds (TimeLive);
		SmartPool.Instance.Despawn (gameObject);
		SmartPool.Instance.Spawn (ExplosionEffect, transform.position, Quaternion.identity);
		SmartPool.Instance.Despawn (gameObject);
		for (int i = 0; i < 12; i++) {
			// The offsets here run from -30 to -360, the same 12 directions as ExcuteDamage in a
			// different order.
			GameObject splitShot = SmartPool.Instance.Spawn (subBullet, transform.position, Quaternion.Euler (0, 0, transform.rotation.eulerAngles.z - 30 * (i + 1)));
			splitShot.GetComponentInChildren<BulletEnemy> ().SetupBullet (SplitDamage, 2, SplitSpeed, false);
		}
	}
}
