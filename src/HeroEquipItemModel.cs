/*
 * Serializable data for one equipment item, filled from a SimpleJSON node. Text fields are copied
 * directly, and the JSON key "class" maps to classHero and "id" to idItem. Most numeric fields are
 * read only when the node's serialized text contains the key name; otherwise they keep their
 * default of zero.
 */
using SimpleJSON;
using System;

[Serializable]
public class HeroEquipItemModel
{
    /// <summary>
    /// number, stackRoot, hero, equip, buyGold and buyDiamond are not filled by the JSON
    /// constructor and keep their defaults unless set elsewhere.
    /// </summary>
    public int number;
    public string stackRoot;
    public string hero;
    public int equip;
    public string stack;
    public string idItem;
    public int requiredLevel;
    public string description;
    public string type;
    public long buyGold;
    public long buyDiamond;
    public long sellGold;
    public string classHero;
    public string shortCode;
    public string effId;
    public string image;
    public string setname;
    public int tradeStatus;
    public string effect;
    public string name;
    public float Mana;
    public float HP;
    public float Atk;
    public float Crit;
    public float ManaRenge;
    public float Speed;
    public int Agi;
    public float Def;
    public float DefRegen;
    public float FireRate;
    public float Range;
    public int level;
    public int currentSocket;
    public int maxSocket;
    public int rarely;

    public HeroEquipItemModel() { }
    public HeroEquipItemModel(JSONNode jsonNode)
    {
        stack = jsonNode["stack"].Value;
        requiredLevel = jsonNode["requiredLevel"].AsInt;
        description = jsonNode["description"].Value;
        type = jsonNode["type"].Value;
        // Each test serializes the whole node again and searches that text, so it matches the key
        // name anywhere, including inside longer keys or inside values. For example, a node that
        // has "DefRegen" but no "Def" still passes the "Def" test below.
        if (jsonNode.ToString().Contains("sellGold"))
            sellGold = jsonNode["sellGold"].AsLong;
        classHero = jsonNode["class"].Value;
        shortCode = jsonNode["shortCode"].Value;
        effId = jsonNode["effId"].Value;
        image = jsonNode["image"].Value;
        if (jsonNode.ToString().Contains("level"))
            level = jsonNode["level"].AsInt;
        if (jsonNode.ToString().Contains("currentSocket"))
            currentSocket = jsonNode["currentSocket"].AsInt;
        setname = jsonNode["setname"].Value;
        if (jsonNode.ToString().Contains("tradeStatus"))
            tradeStatus = jsonNode["tradeStatus"].AsInt;
        effect = jsonNode["effect"].Value;
        name = jsonNode["name"].Value;
        if (jsonNode.ToString().Contains("maxSocket"))
            maxSocket = jsonNode["maxSocket"].AsInt;
        if (jsonNode.ToString().Contains("rarely"))
            rarely = jsonNode["rarely"].AsInt;
        // The item id comes from the JSON key "id", not "idItem".
        idItem = jsonNode["id"].Value;
        if (jsonNode.ToString().Contains("Mana"))
            Mana = jsonNode["Mana"].AsFloat;
        if (jsonNode.ToString().Contains("Crit"))
            Crit = jsonNode["Crit"].AsFloat;
        if (jsonNode.ToString().Contains("HP"))
            HP = jsonNode["HP"].AsFloat;
        // The JSON key is spelled "ManaRenge" here and in HeroModelData, so both readers expect
        // that spelling.
        if (jsonNode.ToString().Contains("ManaRenge"))
            ManaRenge = jsonNode["ManaRenge"].AsFloat;
        if (jsonNode.ToString().Contains("Speed"))
            Speed = jsonNode["Speed"].AsFloat;
        if (jsonNode.ToString().Contains("Agi"))
            Agi = jsonNode["Agi"].AsInt;
        if (jsonNode.ToString().Contains("Def"))
            Def = jsonNode["Def"].AsFloat;
        if (jsonNode.ToString().Contains("DefRegen"))
            DefRegen = jsonNode["DefRegen"].AsFloat;
        if (jsonNode.ToString().Contains("Atk"))
            Atk = jsonNode["Atk"].AsFloat;
        if (jsonNode.ToString().Contains("Range"))
            Range = jsonNode["Range"].AsFloat;
        if (jsonNode.ToString().Contains("FireRate"))
            FireRate = jsonNode["FireRate"].AsFloat;
    }
}
