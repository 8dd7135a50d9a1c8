/*
 * Asset holding a list of BossModel entries, which can be created from the editor menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DataBossDefault")]
public class DataBossDefault : ScriptableObject
{
    public List<BossModel> bossModels;
}
