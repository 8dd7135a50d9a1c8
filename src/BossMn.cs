/*
 * Turns off the boss controller and its collider while no camera renders the boss, and turns both
 * back on when it reappears.
 */
using UnityEngine;
using Spine.Unity;

public class BossMn : MonoBehaviour {

    private void OnBecameInvisible()
    {
        gameObject.GetComponent<BossController>().enabled = false;
        gameObject.GetComponent<Collider2D>().enabled = false;       
    }

    private void OnBecameVisible()
    {
        gameObject.GetComponent<BossController>().enabled = true;
        gameObject.GetComponent<Collider2D>().enabled = true;
    }
}
