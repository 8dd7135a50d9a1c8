using UnityEngine;

public class SeekzoneEnemy : MonoBehaviour
{
    private EnemyController ec;
    private CircleCollider2D cc2D;
    private LayerMask layerWaterAbyssBridge;

    private float reSearch;
    // Use this for initialization
    void Awake()
    {
        ec = transform.parent.gameObject.GetComponent<EnemyController>();
        cc2D = this.GetComponent<CircleCollider2D>();
        layerWaterAbyssBridge.value = 1 << LayerMask.NameToLayer("Waters") | 1 << LayerMask.NameToLayer("Abyss") | 1 << LayerMask.NameToLayer("Stone") | 1 << LayerMask.NameToLayer("Trap") | 1 << LayerMask.NameToLayer("Tree");
    }

    public void SetDistanceSeekZone(float radius)
    {
        cc2D.radius = radius;
    }

    void OnTriggerExit2D(Collider2D target)
    {
        if (target.tag == "Player")
        {
            ec.OnPlayerOutSeekZone();
        }
    }
    void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "Player")
        {
            Vector3 direcRay = target.transform.position - gameObject.transform.position;
            var hit = Physics2D.RaycastAll(gameObject.transform.position, direcRay, direcRay.magnitude, layerWaterAbyssBridge);
            if (hit.Length > 0)
            {
                reSearch = 0.5f;
                ec.OnPlayerOutSeekZone();
            }
            else
            {
                ec.OnPlayerInSeekZone();
            }
        }
    }

    void OnTriggerStay2D(Collider2D target)
    {
        if (target.tag != "Player")
        {
            return;
        }
        if (reSearch > 0)
        {
            reSearch -= Time.deltaTime;
            return;
        }
        Vector3 direcRay = target.transform.position - gameObject.transform.position;
        var hit = Physics2D.RaycastAll(gameObject.transform.position, direcRay, direcRay.magnitude, layerWaterAbyssBridge);
        if (hit.Length > 0)
        {
            ec.OnPlayerOutSeekZone();
            return;
        }
        else if (ec.EnemyState != ENEMY_STATE.FindPlayer && ec.EnemyState != ENEMY_STATE.AttackPlayer)
        {
            ec.OnPlayerInSeekZone();
        }
        reSearch = 0.5f;
    }
}
