/*
 * Deals the current hero's damage to enemies that enter this 2D trigger, once per entry, and plays
 * the hurt animation on traps and barrels it touches. listTarget holds the hash codes of enemies
 * already hit. Leaving the trigger removes an entry, and toggling the collider clears the whole
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwordController : MonoBehaviour
{
    private BoxCollider2D boxCollider2D;
    public GameObject ExplosionEffect;
    List<int> listTarget = new List<int>();

    private void Awake()
    {
        boxCollider2D = GetComponent<BoxCollider2D>();
    }

    private void OnTriggerEnter2D(Collider2D target)
    {
        // Three things are needed for a hit: the Enemy tag, no hit yet during this overlap, and an
        // IDamage component.
        if (target.tag == "Enemy" && !listTarget.Contains(target.gameObject.GetHashCode()) && target.gameObject.GetComponent<IDamage>() != null)
        {
            listTarget.Add(target.gameObject.GetHashCode());

            // The roll is an integer from 0 to 99 compared with crit chance times 100. For
            // example, GetCritValue 0.25 makes rolls 0–24 critical, a 25% chance. Critical damage
            // is GetDame multiplied by the CritValue member.
            if (Random.Range(0, 100) < GamePlayController.Instance.CurrentHero.heroUsingModel.heroParameter.GetCritValue() * 100)
            {
                target.gameObject.GetComponent<IDamage>().OnhitCrit(GamePlayController.Instance.CurrentHero.GetDame() * GamePlayController.Instance.CurrentHero.heroUsingModel.heroParameter.CritValue, true);
            }
            else
            {
                target.gameObject.GetComponent<IDamage>().Onhit(GamePlayController.Instance.CurrentHero.GetDame(), true);
            }
            SmartPool.Instance.Spawn(ExplosionEffect, target.transform.position, Quaternion.identity);

        }
        // These tag checks are independent of the enemy branch and of each other.
        if (target.tag == "Explosion")
        {
            target.gameObject.GetComponent<TrapExplosion>().ExplosionAniamtion(EXPLOSION.Hurt);
        }
        if (target.tag == "ObjBarrel")
        {
            target.gameObject.GetComponent<Barrel>().ExplosionAniamtion(BARREL.Hurt);
        }
    }

    private void OnTriggerExit2D(Collider2D target)
    {
        if (target.tag == "Enemy" && listTarget.Contains(target.gameObject.GetHashCode()))
        {
            listTarget.Remove(target.gameObject.GetHashCode());
        }
    }

    public void OnActiveBoxCollider(bool active)
    {
        boxCollider2D.enabled = active;
        // The list is cleared on both enable and disable, so every activation can hit the same
        // enemies again.
        listTarget.Clear();
    }
}
