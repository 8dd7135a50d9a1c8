/*
 * One entry of a camp's wave (Wave.unit): how many creeps of a type come, at which level of their
 * stats (the index into the type's enemyParameters).
 */
[System.Serializable]
public class CampUnit
{
    public Enemy_TYPE type;
    public int number;
    public int level;
}
