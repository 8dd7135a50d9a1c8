/*
 * Holds one hero's unlock state parsed from JSON, with the hero type taken from the node's "name"
 * through Enum.Parse. When these are sorted, higher equiped values come first.
 */
using SimpleJSON;
using System;

public class HeroUnlockModel : IComparable<HeroUnlockModel>
{
    public HERO_TYPE type;

    public int levelUpgrade;

    public int levelPromote;

    public int equiped;

    public int level;

    public int power;

    public int numberSlotSkill;

    public string shortCode;
    public int currentExp;
    public int color;
    public int levelColor;
    public HeroUnlockModel()
    {

    }
    
    public HeroUnlockModel(JSONNode node)
    {
        type = (HERO_TYPE)System.Enum.Parse(typeof(HERO_TYPE), node["name"].Value);
        levelUpgrade = node["levelUpgrade"].AsInt;
        levelPromote = node["levelPromote"].AsInt;
        equiped = node["equiped"].AsInt;
        level = node["level"].AsInt;
        power = node["power"].AsInt;
        numberSlotSkill = node["numberSlotSkill"].AsInt;
        currentExp = node["currentExp"].AsInt;
        color = node["color"].AsInt;
        levelColor = node["levelColor"].AsInt;
    }
    public int CompareTo(HeroUnlockModel other)
    {
        // Comparing other against this reverses the usual order, so a hero with equiped 1 sorts
        // ahead of one with equiped 0.
        return other.equiped.CompareTo(equiped);
    }
}
