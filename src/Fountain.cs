/*
 * Healing fountain driven by trigger contact and a cooldown. A player entering while the cooldown
 * is zero starts healing at one fifth of the hero's default HP per second. Healing ends when the
 * player leaves or GainHP returns false, which starts the cooldown and plays de_active. Update
 * counts the cooldown down and plays active at zero; the Complete handler chains active into idle
 * and idle_on into its loop.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class Fountain : MonoBehaviour
{
    bool isHealing;
    public SkeletonAnimation skeletonAnimation;
    const string idle = "idle";
    const string idle_on = "idle_on";
    const string idle_on_loop = "idle_on_loop";
    const string active = "active";
    const string de_active = "de_active";
    /// <summary>
    /// Seconds until the fountain works again; 0 means ready.
    /// </summary>
    float coolDown;
    public float CoolDownDefault;
    float hpInSec;
    // Use this for initialization
    void Start()
    {
        isHealing = false;
        coolDown = 0;
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        skeletonAnimation.AnimationState.Complete += OnAnimationComplete;
        skeletonAnimation.state.SetAnimation(0, idle, true);
    }
    void OnAnimationComplete(TrackEntry trackEntry)
    {
        switch (trackEntry.animation.name)

        {
            case active:
                skeletonAnimation.state.SetAnimation(0, idle, true);
                break;
            case idle_on:
                skeletonAnimation.state.SetAnimation(0, idle_on_loop, true);
                break;
        }
    }

    void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "Player" && coolDown == 0)
        {
            isHealing = true;
            // Example: a default HP of 100 heals 20 per second, so healing from empty takes five
            // seconds.
            hpInSec = GamePlayController.Instance.CurrentHero.heroParameterDefault.Hp / 5;
            skeletonAnimation.state.SetAnimation(0, idle_on, false);
        }
    }
    void OnTriggerExit2D(Collider2D target)
    {
        // Only while ready, so leaving during a cooldown does not restart it.
        if (target.tag == "Player" && coolDown == 0)
        {
            StopHealing();
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (isHealing)
        {
            // GainHP returning false ends the session and starts the cooldown.
            if (!GamePlayController.Instance.CurrentHero.GainHP(hpInSec * Time.deltaTime))
            {
                StopHealing();
            }
        }
        if (coolDown > 0)
        {
            coolDown -= Time.deltaTime;
            if (coolDown < 0)
            {
                // Clamped to exactly 0 because entry and exit test coolDown == 0.
                coolDown = 0;
                skeletonAnimation.state.SetAnimation(0, active, false);
            }
        }
    }
    void StopHealing()
    {
        // Re-entry cannot heal until Update brings the cooldown back to 0.
        coolDown = CoolDownDefault;
        isHealing = false;
        skeletonAnimation.state.SetAnimation(0, de_active, false);
        GamePlayController.Instance.CurrentHero.HideHealingEffect();
    }
}
