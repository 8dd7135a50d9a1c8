/*
 * One enemy type's stats by level, from an entry of GET_ALL_DATA_ENEMY's "enemies" array:
 * { "type": Enemy_TYPE name, "enemyParameters": [ EnemyParameter of level 0, level 1, ... ] }.
 * DataManager.GetDataEnmey(type, level) indexes enemyParameters by level.
 */
using System.Collections.Generic;
using SimpleJSON;

[System.Serializable]
public class EnemyModelData
{
    public Enemy_TYPE type;
    public List<EnemyParameter> enemyParameters;

    public EnemyModelData() { }

    public EnemyModelData(JSONNode node)
    {
        type = (Enemy_TYPE)System.Enum.Parse(typeof(Enemy_TYPE), node["type"].Value);
        enemyParameters = new List<EnemyParameter>();
        JSONNode parameters = node["enemyParameters"].AsArray;
        for (int i = 0; i < parameters.Count; i++)
        {
            enemyParameters.Add(new EnemyParameter(parameters[i]));
        }
    }
}
