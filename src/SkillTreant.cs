/*
 * Particle hits call OnHit(5, false) on the struck object's HeroController.
 */
using UnityEngine;

public class SkillTreant : MonoBehaviour
{
    void OnParticleCollision(GameObject other)
    {
        Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaaa");
        other.GetComponent<HeroController>().OnHit(5, false);
    }
}
