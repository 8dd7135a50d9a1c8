/*
 * Spike trap driven by a looping Spine animation whose "on" and "off" events open and close an
 * attack window. While the window is open, a Player or Enemy entering the trigger is hit once, and
 * the hit closes the window. At the "on" event, whichever tagged collider last reported
 * OnTriggerStay2D is hit. Each hit deals 10 damage, and enemies also play their hurt reaction. The
 * component starts disabled; visibility callbacks toggle it, the skeleton and the collider.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using Spine.Unity.Examples;


public class TrapSpike : MonoBehaviour
{
    SkeletonAnimation trapSpike;

    /// <summary>
    /// Last tagged collider seen inside the trigger, refreshed every physics step by
    /// OnTriggerStay2D.
    /// </summary>
    private TRAPPIKETARGET targetType;
    private Collider2D target;
    private Collider2D cc2D;

    private bool Onatk = false;
    const string animationName = "animation";


    float Dame = 10;

    private void Awake()
    {
        gameObject.layer = 13;

        trapSpike = gameObject.GetComponent<SkeletonAnimation>();
        gameObject.GetComponent<MeshRenderer>().sortingLayerName = "TrapPike";

        // Lower y gives a higher order, so spikes further down draw in front.
        gameObject.GetComponent<MeshRenderer>().sortingOrder = Mathf.RoundToInt(transform.position.y * 100) * -1;

        if (trapSpike != null)
        {
            trapSpike.state.Event += HandleEvent;

            trapSpike.state.SetAnimation(0, animationName, true);
        }

        this.enabled = false;
        cc2D = GetComponent<Collider2D>();
    }

    /// <summary>
    /// When a player and an enemy are both inside, whichever reports last in the step becomes the
    /// target.
    /// </summary>
    public void OnTriggerStay2D(Collider2D target)
    {
        if (target.gameObject.tag == "Enemy")
        {
          
            targetType = TRAPPIKETARGET.Enemy;
            this.target = target;
        }

        if (target.gameObject.tag == "Player")
        {
           
            targetType = TRAPPIKETARGET.Player;
            this.target = target;
        }

    }
    private void OnTriggerEnter2D(Collider2D target)
    {
        if (target.gameObject.tag == "Enemy" && Onatk)
        {
            this.target = target;
            OnHit(this.target,TRAPPIKETARGET.Enemy);
            // Closing the window limits entry hits to one per "on" event.
            Onatk = false;
        }

        if (target.gameObject.tag == "Player" && Onatk)
        {
            this.target = target;
            OnHit(this.target,TRAPPIKETARGET.Player);
            Onatk = false;
        }
    }

    /// <summary>
    /// Any tagged exit clears targetType, even if another tagged collider stays inside; the next
    /// stay call restores it.
    /// </summary>
    public void OnTriggerExit2D(Collider2D target)
    {
        if (target.gameObject.tag == "Enemy" || target.gameObject.tag == "Player")
        {
            targetType = TRAPPIKETARGET.None;
        }
    }


    private void HandleEvent(TrackEntry trackEntry, Spine.Event eventShoot)
    {
        
        switch (eventShoot.Data.Name)
        {
            case "on":
                // The window opens before the stored target is hit, so entries during the window
                // also count.
                Onatk = true;
                switch (targetType)
                {
                    case TRAPPIKETARGET.Enemy:
                        OnHit(target, TRAPPIKETARGET.Enemy);
                        break;
                    case TRAPPIKETARGET.Player:
                        OnHit(target, TRAPPIKETARGET.Player);
                        break;
                }
                break;
            case "off":
                Onatk = false;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// None does nothing; other types look up the matching controller on the collider's GameObject.
    /// </summary>
    public void OnHit(Collider2D target, TRAPPIKETARGET targetType)
    {
        switch (targetType)
        {
            case TRAPPIKETARGET.None:
                break;
            case TRAPPIKETARGET.Enemy:
                target.gameObject.GetComponent<EnemyController>().EnemyHurt();
                target.gameObject.GetComponent<EnemyController>().Onhit(Dame, true);
                break;
            case TRAPPIKETARGET.Player:
                target.gameObject.GetComponent<HeroController>().OnHit(Dame, false);
                break;
        }
    }
    

    /// <summary>
    /// The collider is disabled too, so the spikes cannot hit anything while off screen.
    /// </summary>
    void OnBecameInvisible()
    {
        this.enabled = false;
        if(trapSpike != null)
        {
            trapSpike.enabled = false;
        }
        cc2D.enabled = false;
    }
    void OnBecameVisible()
    {
        this.enabled = true;
        if(trapSpike != null)
        {
            trapSpike.enabled = true;
        }
        cc2D.enabled = true;
    }

}
