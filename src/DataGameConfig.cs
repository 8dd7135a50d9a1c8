/*
 * Game settings asset "DataGameConfig" of the game-config bundle: the default use and value of each
 * in-level item type, and per hero the extra skill damage given for each point of agility.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DataGameConfig")]
public class DataGameConfig : ScriptableObject
{
    [System.Serializable]
    public class AddDamageData
    {
        public HERO_TYPE type;
        public float addDamage;
    }

    public List<ItemIngame> listItemOnGameDefault;
    public List<AddDamageData> listAddDamageData;

    /// <summary>
    /// The entry whose itemType matches, or null when the type has none (Item then treats it as
    /// a collectable worth 1).
    /// </summary>
    public ItemIngame GetItemOnGameDefault(string itemType)
    {
        for (int i = 0; i < listItemOnGameDefault.Count; i++)
        {
            if (listItemOnGameDefault[i].itemType == itemType)
            {
                return listItemOnGameDefault[i];
            }
        }
        return null;
    }

    /// <summary>Damage added per agility point to the hero's skills; 0 for a hero not listed.</summary>
    public float GetAddDamageDataByType(HERO_TYPE type)
    {
        for (int i = 0; i < listAddDamageData.Count; i++)
        {
            if (listAddDamageData[i].type == type)
            {
                return listAddDamageData[i].addDamage;
            }
        }
        return 0;
    }
}
