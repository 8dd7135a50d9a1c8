using UnityEngine;

public class Tree : MonoBehaviour
{
    private Animator _grassanim;
    private bool _touchtree;

    // Use this for initialization
    private void Start()
    {
        _grassanim = GetComponent<Animator>();
    }

    //撞到玩家树抖动
    private void OnCollisionEnter2D(Collision2D target)
    {
        if (_touchtree) return;
        if (target.gameObject.tag == "Player")
        {

            _grassanim.enabled = true;
            _grassanim.SetTrigger("treevibrate");
            _touchtree = true;
        }
    }

    //离开后1秒回归原样
    private void OnCollisionExit2D(Collision2D target)
    {
        if (target.gameObject.tag == "Player")
        {
            Invoke("DelayEnabl", 1f);
        }
    }
    void DelayEnabl()
    {
        _grassanim.SetTrigger("idle");
        _grassanim.enabled = false;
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
