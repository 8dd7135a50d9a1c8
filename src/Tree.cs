/*
 * Tree that plays a shake animation once when the Player collides with it. One second after the
 * Player leaves, it sets the animator back to idle, disables it and resets its scale. It disables
 * its own script while off screen and enables it again when visible.
 */
using UnityEngine;

public class Tree : MonoBehaviour
{
    private Animator _treeanim;
    private bool _touchtree;

    // Use this for initialization
    private void Start()
    {
        _treeanim = GetComponent<Animator>();
    }

    //撞到玩家树抖动
    private void OnCollisionEnter2D(Collision2D target)
    {
        // _touchtree blocks further shakes until DelayEnabl clears it one second after the Player
        // leaves.
        if (_touchtree) return;
        if (target.gameObject.tag == "Player")
        {

            _treeanim.enabled = true;
            _treeanim.SetTrigger("treevibrate");
            _touchtree = true;
        }
    }

    //离开后1秒回归原样
    private void OnCollisionExit2D(Collision2D target)
    {
        if (target.gameObject.tag == "Player")
        {
            // Invoke finds the method by its name as a string, so renaming DelayEnabl makes this
            // call do nothing without any compile error.
            Invoke("DelayEnabl", 1f);
        }
    }
    void DelayEnabl()
    {
        _treeanim.SetTrigger("idle");
        _treeanim.enabled = false;
        transform.localScale = new Vector3(1f, 1f, 1f);
        _touchtree = false;
    }
    private void OnBecameInvisible()
    {
        enabled = false;
    }

    private void OnBecameVisible()
    {
        enabled = true;
    }
}
