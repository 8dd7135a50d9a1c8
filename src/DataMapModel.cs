/*
 * Serializable map settings: enemy types, lock and star state, drop and reward item lists,
 * experience and stamina values.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DataMapModel
{
    public string Description;
    public List<Enemy_TYPE> typesEnemy;
    public MapStatus MapStatus;
    public Star Star;
    public List<DropItem> ListDropItem;
    public List<DropItem> ListBonusBasicItem; // item luôn được lấy nếu thắng
    public List<DropItem> ListFirstBonusItem; //item bonus nếu chiến thắng lần đầu
    public int exp;
    public int Stamina;
    public int Chapter;
    public int isWin;

    /// <summary>
    /// New maps start locked, without stars or a win, and with empty lists so callers can add items
    /// without null checks.
    /// </summary>
    public DataMapModel()
    {
        MapStatus = MapStatus.Lock;
        Star = Star.NoStar;
        ListDropItem = new List<DropItem>();
        typesEnemy = new List<Enemy_TYPE>();
        isWin = 0;
        ListBonusBasicItem = new List<DropItem>();
        ListFirstBonusItem = new List<DropItem>();
    }
}
[System.Serializable]
public class DropItem
{
    public string ItemType;
    public float Percent;
    public DropItem(string type, string percent)
    {
        ItemType = type;
        // Invariant culture makes "0.5" parse the same on any device locale; non-numeric text
        // throws.
        Percent = float.Parse(percent, System.Globalization.CultureInfo.InvariantCulture);
    }
}
