/*
 * A circular trigger hitbox. While enabled, it damages each enemy object at most once per
 * activation, stunning it briefly when the hit lands. It also sets off explosion traps and barrels
 * it touches.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GarenSkill3DamageRange : MonoBehaviour {
	private CircleCollider2D circleCollider2D;

	/// <summary>
	/// Holds hash codes of enemies already hit. The list is cleared on enable and on every
	/// OnActiveBoxCollider call, so each activation can hit them again.
	/// </summary>
	private	List<int> listTarget = new List<int> ();
	void Awake () {
		circleCollider2D = GetComponent<CircleCollider2D> ();
	}

	void OnEnable () {
		listTarget.Clear();
	}
	
	void OnTriggerEnter2D(Collider2D target) {
		if(target.tag == "Enemy"  && !listTarget.Contains(target.gameObject.GetHashCode())){
			listTarget.Add(target.gameObject.GetHashCode());
			EnemyController enemy = target.gameObject.GetComponent<EnemyController>();

			// A landed hit stuns for 0.5 seconds.
			if(enemy.Onhit(GamePlayController.Instance.CurrentHero.GetDame(), true)){
                enemy.OnStuned(0.5f);
			}
		}		
		
		if(target.tag == "Explosion")
		{
			target.gameObject.GetComponent<TrapExplosion>().ExplosionAniamtion(EXPLOSION.Hurt);
		}
		
		if(target.tag == "ObjBarrel")
		{
			target.gameObject.GetComponent<Barrel>().ExplosionAniamtion(BARREL.Hurt);
		}
	}

	public void OnActiveBoxCollider(bool active){
		circleCollider2D.enabled = active;
		listTarget.Clear();
	}
}
