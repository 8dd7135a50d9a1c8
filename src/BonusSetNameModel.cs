/*
 * Holds one set-bonus tier read from a SimpleJSON node and turns it into two display strings: a
 * label made of the piece count and the names of the nonzero stats, and a value string for those
 * stats. Both builders test the stats in the same order (Atk, Def, Agi, Crit, Hp, Mana), so each
 * name in the label has its value at the same position. DefRegen and Speed are parsed but appear
 * in neither string.
 */
using SimpleJSON;

public class BonusSetNameModel
{
    public string shortCode;
    public int number;
    public int setNumber;
    public string setName;
    public float Atk;
    public float Def;
    public float DefRegen;
    public int Agi;
    public float Crit;
    public float Hp;
    public float Mana;
    public float Speed;

    public BonusSetNameModel() { }

    public BonusSetNameModel(JSONNode node)
    {
        shortCode = node["shortCode"].Value;
        number = node["number"].AsInt;
        setName = node["setName"].Value;
        setNumber = node["setNumber"].AsInt;
        Atk = node["Atk"].AsFloat;
        Def = node["Def"].AsFloat;
        DefRegen = node["DefRegen"].AsFloat;
        Agi = node["Agi"].AsInt;
        Crit = node["Crit"].AsFloat;
        Hp = node["Hp"].AsFloat;
        Mana = node["Mana"].AsFloat;
        Speed = node["Speed"].AsFloat;
    }
    public string GetBunusSetString()
    {
        string BuffInfo = string.Empty;
        // Starts with the piece count: number 2 and setNumber 4 give "2/4 <piece text> : ", and
        // the stat names are appended after it.
        BuffInfo = $"{number}/{setNumber} {Language.GetKey("TXT_PIECE")} : ";
        if (Atk != 0)
            BuffInfo += Language.GetKey("TXT_ATTACK");

        if (Def != 0)
            BuffInfo += Language.GetKey("TXT_DEFENSE");

        if (Agi != 0)
            BuffInfo += Language.GetKey("TXT_AGI");

        if (Crit != 0)
            BuffInfo += Language.GetKey("TXT_CRIT");

        if (Hp != 0)
            BuffInfo += Language.GetKey("TXT_HP");

        if (Mana != 0)
            BuffInfo += Language.GetKey("TXT_MANA");

        return BuffInfo;
    }
    public string GetBunusSetValue()
    {
        // Each nonzero stat adds only its number after the single leading "+": with just Atk 5
        // set, the result is "+5"; with every stat at zero it stays "+".
        string BuffInfo = "+";
        if (Atk != 0)
            BuffInfo += $"{Atk}";

        if (Def != 0)
            BuffInfo += $"{Def}";

        if (Agi != 0)
            BuffInfo += $"{Agi}";

        if (Crit != 0)
            BuffInfo += $"{Crit}";

        if (Hp != 0)
            BuffInfo += $"{Hp}";

        if (Mana != 0)
            BuffInfo += $"{Mana}";

        return BuffInfo;
    }
}
