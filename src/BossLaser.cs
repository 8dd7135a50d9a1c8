/*
 * One-shot laser that stays active for ten seconds. Each frame until it hits something, it casts a
 * 2D ray along the object's right axis. On the first hit it draws the line renderer from its
 * origin to the hit point, deals a fixed 10 damage if that collider is tagged Player, and stops
 * casting. DelayFire later hides the line, resets the flag and deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossLaser : MonoBehaviour {

	private bool shoot;
	private LineRenderer lineRenderer;

	void Start ()
	{
		this.lineRenderer = this.gameObject.GetComponent<LineRenderer>();
		this.lineRenderer.enabled = true;
		
		StartCoroutine(DelayFire(10f));
	}
	
	void Update ()
	{
		if (!shoot)
		{
			RaycastHit2D hit = Physics2D.Raycast (transform.position, transform.right, 10000f);
            if (hit.collider)
            {
                lineRenderer.SetPosition (0, transform.position);
                lineRenderer.SetPosition (1, hit.point);

                var target = hit.collider;
                if (target.gameObject.tag == "Player")
                {
                    var hero = target.gameObject.GetComponent<HeroController>();
                    hero.OnHit(10f, false);
                }
                shoot = true;
            }
		}
	}

	public IEnumerator DelayFire(float delay)
	{
		yield return new WaitForSeconds(delay);
		this.lineRenderer.enabled = false;
		this.shoot = false;
		this.gameObject.SetActive(false);
	}
	
}
