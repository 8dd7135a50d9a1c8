/*
 * Moving hazard that deals 25 damage to the player on collision and makes the parent MobileBridge
 * reverse direction.
 */
using UnityEngine;
using DG.Tweening;
public class TrapMove : MonoBehaviour
{
    private void Start()
    {
        // y = 1.5 gives order -150, so lower objects draw in front.
        gameObject.GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt(transform.position.y * 100) * -1;
    }

    public void OnCollisionEnter2D(Collision2D target)
    {
        if (target.gameObject.tag == "Player")
        {
            target.gameObject.GetComponent<HeroController>().OnHit(25, false);
            transform.parent.gameObject.GetComponent<MobileBridge>().ChangeDirection();
        }
    }
}
