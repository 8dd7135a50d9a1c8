/*
 * Damages each Player-tagged collider once per overlap. On entry it calls HeroController.OnHit
 * with Damage, tells the parent's IMeleHero to stop attacking, and pools a spark effect if one is
 * set. Damage stays zero until SetupData reads it from an EnemyController found via
 * GetComponentInParent.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemySwordController : MonoBehaviour
{
    /// <summary>
    /// Hash codes of objects already hit.
    /// </summary>
    private List<int> listTarget = new List<int>();
    private float Damage;
    private IMeleHero owner;
    void Awake()
    {
        owner = transform.parent.gameObject.GetComponent<IMeleHero>();
    }

    public GameObject sparkEffect;
    void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "Player" && !listTarget.Contains(target.gameObject.GetHashCode()))
        {
            listTarget.Add(target.gameObject.GetHashCode());
            target.gameObject.GetComponent<HeroController>().OnHit(Damage, true);
            owner.OnStopAttackPlayer();
            if (sparkEffect != null)
            {
                SmartPool.Instance.Spawn(sparkEffect, transform.position, Quaternion.identity);
            }
        }
    }

    void OnTriggerExit2D(Collider2D target)
    {
        if (target.tag == "Player" && listTarget.Contains(target.gameObject.GetHashCode()))
        {
            listTarget.Remove(target.gameObject.GetHashCode());
        }
    }

    void OnEnable()
    {
        // Re-enabling the sword forgets earlier hits, so each activation can strike again.
        listTarget.Clear();
    }

    public void SetupData()
    {
        Damage = gameObject.GetComponentInParent<EnemyController>().ReturnDame();
    }
}
