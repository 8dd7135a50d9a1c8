/*
 * An enemy's stats at one level, read by the creeps when they spawn: hit points, damage of a hit
 * or bullet, move speed, bullet speed, seconds between attacks, radius of the seek zone and the
 * experience its soul gives. The JSON keys are the field names.
 */
using SimpleJSON;

[System.Serializable]
public class EnemyParameter
{
    public float hp;
    public float damage;
    public float maxSpeed;
    public float bulletSpeed;
    public float attackCoolDown;
    public float seekRange;
    public int exp;

    public EnemyParameter() { }

    public EnemyParameter(JSONNode node)
    {
        hp = node["hp"].AsFloat;
        damage = node["damage"].AsFloat;
        maxSpeed = node["maxSpeed"].AsFloat;
        bulletSpeed = node["bulletSpeed"].AsFloat;
        attackCoolDown = node["attackCoolDown"].AsFloat;
        seekRange = node["seekRange"].AsFloat;
        exp = node["exp"].AsInt;
    }

    /// <summary>A copy, so a creep can change its own stats without touching the shared data.</summary>
    public EnemyParameter Clone()
    {
        return (EnemyParameter)MemberwiseClone();
    }
}
