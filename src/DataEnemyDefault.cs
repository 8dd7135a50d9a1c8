/*
 * Asset holding enemy and trap settings, filled from a JSON node by SetUpEnemyList.
 */
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class DataEnemyDefault : ScriptableObject
{
    public float BulletTrapCanonVelocity;
    public float BulletTrapCanonDamage;
    public float BulletTrapCrossBowVelocity;
    public float BulletTrapCrossBowDamage;
    public float BulletTrapExplosionDamage;
    public float QuickSandEffect;
    public List<EnemyModelData> EnemyList;


    public void SetUpEnemyList(JSONNode data)
    {
        // The list is rebuilt from scratch, so each call discards enemies from earlier loads.
        EnemyList = new List<EnemyModelData>();

        var dataEnemies = data["enemies"].AsArray;

        for (int i = 0; i < dataEnemies.Count; i++)
        {
            EnemyList.Add(new EnemyModelData(dataEnemies[i]));

        }

        //add bullet data
        BulletTrapCrossBowVelocity = data["object"][0]["velocity"].AsFloat;
        // Entries of "object" are read by position: 0 crossbow, 1 cannon, 2 explosion damage only,
        // 3 quicksand velocity, so the JSON must keep that order.
        BulletTrapCrossBowDamage = data["object"][0]["damage"].AsFloat;
        BulletTrapCanonVelocity = data["object"][1]["velocity"].AsFloat;
        BulletTrapCanonDamage = data["object"][1]["damage"].AsFloat;
        BulletTrapExplosionDamage = data["object"][2]["damage"].AsFloat;

        QuickSandEffect = data["object"][3]["velocity"].AsFloat;
    }
}
