/*
 * A particle effect that goes back to the pool once its particles have played (duration seconds
 * after it is spawned or enabled). The hero disables it to keep its healing effect on while it
 * heals, and enables it again to let the effect finish.
 */
using UnityEngine;

public class AutoDespawnParticle : MonoBehaviour
{
    public float duration = 1f;
    private float timeLeft;

    void OnEnable()
    {
        timeLeft = duration;
    }

    void Update()
    {
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0)
        {
            SmartPool.Instance.Despawn(gameObject);
        }
    }
}
