/*
 * Tells the parent EnemyController whether a Player-tagged collider inside this circle trigger is
 * in sight. A raycast toward the player against the water, abyss, stone, trap and tree layers
 * decides between OnPlayerInSeekZone and OnPlayerOutSeekZone. Entering checks at once, staying
 * rechecks once the reSearch countdown runs out, and leaving always reports out.
 * SetDistanceSeekZone resizes the circle.
 */
using UnityEngine;

public class SeekzoneEnemy : MonoBehaviour
{
    private EnemyController enemy;
    private CircleCollider2D seekCollider;
    private LayerMask layerBlockingSight;

    private float reSearch;
    // Use this for initialization
    void Awake()
    {
        enemy = transform.parent.gameObject.GetComponent<EnemyController>();
        seekCollider = this.GetComponent<CircleCollider2D>();
        // Bitmask of the five sight-blocking layers; any hit along the ray counts as blocked.
        layerBlockingSight.value = 1 << LayerMask.NameToLayer("Waters") | 1 << LayerMask.NameToLayer("Abyss") | 1 << LayerMask.NameToLayer("Stone") | 1 << LayerMask.NameToLayer("Trap") | 1 << LayerMask.NameToLayer("Tree");
    }

    public void SetDistanceSeekZone(float radius)
    {
        seekCollider.radius = radius;
    }

    void OnTriggerExit2D(Collider2D target)
    {
        if (target.tag == "Player")
        {
            enemy.OnPlayerOutSeekZone();
        }
    }
    void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "Player")
        {
            Vector3 direcRay = target.transform.position - gameObject.transform.position;
            var hits = Physics2D.RaycastAll(gameObject.transform.position, direcRay, direcRay.magnitude, layerBlockingSight);
            if (hits.Length > 0)
            {
                // A blocked entry delays the next stay check by about 0.5 seconds.
                reSearch = 0.5f;
                enemy.OnPlayerOutSeekZone();
            }
            else
            {
                enemy.OnPlayerInSeekZone();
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
        var hits = Physics2D.RaycastAll(gameObject.transform.position, direcRay, direcRay.magnitude, layerBlockingSight);
        if (hits.Length > 0)
        {
            enemy.OnPlayerOutSeekZone();
            // Returning here skips the reset, so a blocked view is rechecked on every stay
            // callback.
            return;
        }
        else if (enemy.EnemyState != ENEMY_STATE.FindPlayer && enemy.EnemyState != ENEMY_STATE.AttackPlayer)
        {
            enemy.OnPlayerInSeekZone();
        }
        reSearch = 0.5f;
    }
}
