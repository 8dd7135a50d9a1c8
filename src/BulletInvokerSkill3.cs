/*
 * Invoker's third skill: an aura around the hero for the skill's duration. Every second each enemy
 * inside it takes the skill's damage times the hero's damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Damages enemies standing in the aura once per second. Trigger enter adds each enemy once to
/// listTarget and trigger exit removes it; Update adds up frame time and, at each full second, hits
/// every listed enemy. After the skill's duration the list is emptied and the aura goes back to the
/// pool.
/// </summary>
public class BulletInvokerSkill3 : MonoBehaviour
{
    private SkillModelData skill = new SkillModelData();
    private List<IDamage> listTarget = new List<IDamage>();
    private float tick;

    public void SetUpSkillData(SkillModelData skill)
    {
        this.skill = ToolsHelper.Clone(skill);
        // A pooled aura reused for a new cast starts its first second from zero.
        tick = 0;
        StartCoroutine(DelayDestroy());
    }

    private IEnumerator DelayDestroy()
    {
        yield return new WaitForSeconds(skill.Duration);
        // Emptied so a reused aura does not start with the last cast's enemies.
        listTarget.Clear();
        SmartPool.Instance.Despawn(gameObject);
    }

    public void OnTriggerEnter2D(Collider2D target)
    {
        IDamage controller = target.gameObject.GetComponent<IDamage>();
        if (target.tag == "Enemy" && controller != null && !listTarget.Contains(controller))
        {
            listTarget.Add(controller);
        }
    }

    public void OnTriggerExit2D(Collider2D target)
    {
        listTarget.Remove(target.gameObject.GetComponent<IDamage>());
    }

    void Update()
    {
        tick += Time.deltaTime;
        if (tick < 1f)
        {
            return;
        }
        // Subtracting keeps the extra time: a tick of 1.03 leaves 0.03 toward the next second.
        tick -= 1f;
        // The loop runs over a copy, so trigger callbacks that change listTarget while hits land
        // do not break it.
        foreach (IDamage item in listTarget.ToArray())
        {
            item.Onhit(skill.Damage * GamePlayController.Instance.CurrentHero.GetDame(), true);
        }
    }
}
