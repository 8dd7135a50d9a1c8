/*
 * Sword hazard that deals 25 damage on collision. Enemies are hit on every collision; the player
 * is hit at most once every two seconds.
 */
using UnityEngine;
using DG.Tweening;

public class TrapSword : MonoBehaviour
{
    /// <summary>
    /// Cleared on a player hit and set again by the DOTween delayed call two seconds later.
    /// </summary>
    bool canHit = true;

    public void OnCollisionEnter2D(Collision2D target)
    {
        if (target.gameObject.tag == "Enemy")
        {
            target.gameObject.GetComponent<EnemyController>().EnemyHurt();
            target.gameObject.GetComponent<EnemyController>().Onhit(25, true);
        }
        if (target.gameObject.tag == "Player")
        {
            if (canHit)
            {
                canHit = false;
                target.gameObject.GetComponent<HeroController>().OnHit(25, false);
                DOVirtual.DelayedCall(2.0f, () =>
                {
                    canHit = true;
                });
            }
        }
    }
}
