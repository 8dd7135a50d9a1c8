/*
 * Asset holding the lock sprite and the per-map data list.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class DataMapDefault : ScriptableObject
{
    public Sprite lockSprite;
    public List<DataMapModel> DataMapManager;
}
