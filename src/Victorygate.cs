/*
 * The gate that ends a level: open once every enemy camp of the map is passed, the hero walking
 * into it wins the level.
 */
using UnityEngine;

public class Victorygate : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "Player" && EnemyCamp.IsAllCampPassed())
        {
            StartCoroutine(GamePlayController.Instance.OnVictory());
        }
    }
}
