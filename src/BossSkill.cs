/*
 * Serializable per-skill tuning record, read by index from a boss's skill list.
 */
using UnityEngine;

[System.Serializable]
public class BossSkill
{
    public string Description;
    public float Speed;
    public float DamageEffect;
    public float Duration;
    public float TimeAlive;
}
