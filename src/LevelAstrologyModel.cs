/*
 * Holds one astrology level: its level number, exp, star and level requirements, prices, reward
 * item lists for the main reward and the 1 to 3 star bonuses, enemy types, bonus strings and star
 * times. SplitItem turns "rarity_name_count" or "name_count" strings into DropItem entries.
 * CompareTo orders levels by level number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SimpleJSON;

public class LevelAstrologyModel : IComparable<LevelAstrologyModel>
{
    public int level;
    public string shortCode;
    public int exp;
    public int RequireStar;
    public int RequireLevel;
    public long PriceStar;
    public long PriceChance;
    public List<DropItem> ListItem;
    public List<string> ListBonus;
    public List<DropItem> ListBonus1S;
    public List<DropItem> ListBonus2S;
    public List<DropItem> ListBonus3S;
    public List<int> ListTimeBonusStar;

    public List<Enemy_TYPE> ListTypeEnemy;

   

    public LevelAstrologyModel()
    {
    }

    public LevelAstrologyModel(JSONNode node)
    {
        level = node["level"].AsInt;
        shortCode = node["shortCode"].Value;
        exp = node["exp"].AsInt;
        RequireStar = node["RequireStar"].AsInt;
        RequireLevel = node["RequireLevel"].AsInt;
        PriceStar = node["PriceStar"].AsLong;
        PriceChance = node["PriceChance"].AsLong;
        ListItem = new List<DropItem>();
        if (ListItem.Count == 0)
        {
            ListItem = SplitItem(node["Item"].AsArray);
        }
        ListBonus1S = new List<DropItem>();
        if (ListBonus1S.Count == 0)
        {
            ListBonus1S = SplitItem(node["Bonus1S"].AsArray);
        }
        ListBonus2S = new List<DropItem>();
        if (ListBonus2S.Count == 0)
        {
            ListBonus2S = SplitItem(node["Bonus2S"].AsArray);
        }
        ListBonus3S = new List<DropItem>();
        if (ListBonus3S.Count == 0)
        {
            ListBonus3S = SplitItem(node["Bonus3S"].AsArray);
        }
        JSONArray arrTypeEnemy = node["TypeEnemy"].AsArray;
        ListTypeEnemy = new List<Enemy_TYPE>();
        if (ListTypeEnemy.Count == 0)
        {
            for (int i = 0; i < arrTypeEnemy.Count; i++)
            {
                // Enum.Parse throws on any name that is not an Enemy_TYPE member, which stops
                // construction.
                ListTypeEnemy.Add((Enemy_TYPE)Enum.Parse(typeof(Enemy_TYPE), arrTypeEnemy[i].Value));
            }
        }
         JSONArray arrBonus = node["Bonus"].AsArray;
        ListBonus = new List<string>();
        if (ListBonus.Count == 0)
        {
            for (int i = 0; i < arrBonus.Count; i++)
            {
                ListBonus.Add(arrBonus[i].Value);
            }
        }
        // TimeStar values are read as ints and kept in array order.
        JSONArray arrTimeStar = node["TimeStar"].AsArray;
        ListTimeBonusStar = new List<int>();
        if (ListTimeBonusStar.Count == 0)
        {
            for (int i = 0; i < arrTimeStar.Count; i++)
            {
                ListTimeBonusStar.Add(arrTimeStar[i].AsInt);
            }
        }
    }
    /// <summary>
    /// Sorting a list of these puts levels in ascending level order.
    /// </summary>
    public int CompareTo(LevelAstrologyModel other)
    {
        return level.CompareTo(other.level);
    }

    /// <summary>
    /// Splits each string on '_'. A rarity prefix keeps the first two parts as the name, so
    /// "epic_sword_2" gives DropItem("epic_sword", "2"), and "gold_500" gives DropItem("gold",
    /// "500"). Entry order is kept, and an empty array gives an empty list.
    /// </summary>
    private List<DropItem> SplitItem(JSONArray arr)
    {
        List<DropItem> items = new List<DropItem>();
        for (int i = 0; i < arr.Count; i++)
        {
            string[] parts = arr[i].Value.Split('_');

            if (parts[0] == "common" || parts[0] == "uncommon" || parts[0] == "rare" || parts[0] == "epic" || parts[0] == "legendary" || parts[0] == "divine")
            {

                StringBuilder itemName = new StringBuilder();
                itemName.Append(parts[0]);
                itemName.Append("_");
                itemName.Append(parts[1]);
                items.Add(new DropItem(itemName.ToString(), parts[2]));
            }
            else
            {
                items.Add(new DropItem(parts[0], parts[1]));
            }
        }
        return items;
    }
}
