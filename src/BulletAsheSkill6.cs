/*
 * A lingering zone that lasts skill.Duration seconds. Enemy-tagged colliders entering it are
 * slowed and tracked, and Update accrues damage for each tracked enemy and delivers it in chunks.
 * Leaving the zone, or the timer ending, removes the slow, and DelayDestroy then returns both the
 * zone and its sound object to SmartPool.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletAsheSkill6 : MonoBehaviour
{
    private float TimeLive;
    private SkillModelData skill = new SkillModelData();

    /// <summary>
    /// Keys are the enemies inside the zone; values are the damage accrued since each one's last
    /// hit.
    /// </summary>
    Dictionary<IDamage, float> accumulatedDamage = new Dictionary<IDamage, float>();
    GameObject soundEffect;
    public void SetUpSkillData(SkillModelData skill)
    {
        soundEffect = SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_AsheSkill6_1"), true);
        this.skill = ToolsHelper.Clone(skill);
        TimeLive = skill.Duration;
        StartCoroutine(DelayDestroy());
    }

    private IEnumerator DelayDestroy()
    {
        yield return new WaitForSeconds(TimeLive);
        foreach (var item in accumulatedDamage.Keys)
        {
            item.UnOnSlow(0.7f);
        }
        accumulatedDamage.Clear();
        SmartPool.Instance.Despawn(gameObject);
        SmartPool.Instance.Despawn(soundEffect);
    }

    public void OnTriggerEnter2D(Collider2D target)
    {
        if (target.gameObject.tag == "Enemy" && target.tag == "Enemy")
        {
            IDamage controller = target.gameObject.GetComponent<IDamage>();
            if (controller != null && !accumulatedDamage.ContainsKey(controller))
            {
                accumulatedDamage.Add(controller, 0);
                controller.OnSlow(0.7f);
            }
        }
    }

    public void OnTriggerExit2D(Collider2D target)
    {
        if (target.tag == "Enemy")
        {
            IDamage controller = target.gameObject.GetComponent<IDamage>();
            if (controller != null && accumulatedDamage.ContainsKey(controller))
            {
                accumulatedDamage.Remove(controller);
                controller.UnOnSlow(0.7f);
            }
        }
    }
    public void Update()
    {
        // The loop writes to the dictionary, so it iterates over a copy of the keys.
        foreach (var item in new List<IDamage>(accumulatedDamage.Keys))
        {
            accumulatedDamage[item] += (skill.Damage / skill.Duration) * Time.deltaTime;
            // Damage accrues at skill.Damage / skill.Duration per second. For example, 300 over 5
            // s gives 60 per second, so a hit of about 15 lands every quarter second. Any
            // remainder under 15 is dropped when the enemy leaves or the zone ends.
            if(accumulatedDamage[item] > 15f)
            {
                item.Onhit(accumulatedDamage[item], true);
                accumulatedDamage[item] = 0;
            }    
        }
    }
}
