/*
 * Serializable hero data. The JSON constructor reads stats from the "arrtribute" object into a
 * HeroParameter, builds one SkillModelData per entry of the "skill" array, and copies upgrade and
 * promote costs from the "required" object. HeroParameter derives fire rate, evasion, movement
 * speed and crit chance from Agi and Crit using curves based on 0.999 to a power.
 * EquipmentModelData and SetEquipmentModelData only hold values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

[Serializable]
public class HeroModelData
{
    public HERO_TYPE type;
    public HERO_STATUS status;
    public List<SkillModelData> ListSkills;
    [SerializeField]
    public HeroParameter heroParameter;
    public long goldRequiredUpgrade;
    public long runstoneRequiredUpgrade;
    public long levelHeroRequiredUpgrade;
    public long goldRequiredPromote;
    public long soulStoneRequiredPromote;
    public long availableSoulStone;
    public long availableRunestone;
    public long requiredExp;

    public HeroModelData() { }
    public HeroModelData(JSONNode node)
    {
        heroParameter = new HeroParameter();
        JSONNode heroData = node["arrtribute"].AsObject;
        // Enum.Parse needs shortCode to match a HERO_TYPE name exactly, including case, and throws
        // otherwise.
        type = (HERO_TYPE)System.Enum.Parse(typeof(HERO_TYPE), heroData["shortCode"].Value);
        heroParameter.HeroClass = heroData["heroClass"].Value;
        heroParameter.Name = heroData["name"].Value;
        heroParameter.HeroStar = heroData["heroStar"].AsInt;
        heroParameter.levelHero = heroData["levelHero"].AsInt;
        // Damage, HP and Agi are rounded to whole numbers. Mathf.RoundToInt rounds halves to even,
        // so 12.5 becomes 12 and 13.5 becomes 14.
        heroParameter.MinDamage = Mathf.RoundToInt(heroData["MinDmg"].AsFloat);
        heroParameter.MaxDamage = Mathf.RoundToInt(heroData["MaxDmg"].AsFloat);

        heroParameter.Hp = Mathf.RoundToInt(heroData["HP"].AsFloat);
        heroParameter.Def = heroData["Def"].AsFloat;
        heroParameter.DefRegen = heroData["DefRegen"].AsFloat;
        heroParameter.Agi = Mathf.RoundToInt(heroData["Agi"].AsFloat);
        heroParameter.Crit = heroData["Crit"].AsFloat;
        heroParameter.CritValue = heroData["CritValue"].AsFloat;
        heroParameter.Mana = heroData["MaxMana"].AsFloat;
        // The JSON key "ManaRenge" fills ManaRegen.
        heroParameter.ManaRegen = heroData["ManaRenge"].AsFloat;
        heroParameter.SeekRange = heroData["seekRange"].AsFloat;
        heroParameter.BulletSpeed = heroData["bulletSpeed"].AsFloat;
        heroParameter.power = heroData["power"].AsInt;

        JSONNode data = node["skill"].AsArray;
            ListSkills = new List<SkillModelData>();
            for (int i = 0; i < data.Count; i++)
            {
                ListSkills.Add(new SkillModelData(data[i]));
            }
        JSONNode requiredData = node["required"].AsObject;
        goldRequiredUpgrade = requiredData["goldRequiredUpgrade"].AsLong;
        runstoneRequiredUpgrade = requiredData["runstoneRequiredUpgrade"].AsLong;
        levelHeroRequiredUpgrade = requiredData["levelHeroRequiredUpgrade"].AsLong;
        goldRequiredPromote = requiredData["goldRequiredPromote"].AsLong;
        soulStoneRequiredPromote = requiredData["soulStoneRequiredPromote"].AsLong;
        availableSoulStone = requiredData["availableSoulStone"].AsLong;
        availableRunestone = requiredData["availableRunestone"].AsLong;
        requiredExp = requiredData["requiredExp"].AsLong;
    }
}
[Serializable]
public class EquipmentModelData
{
    public EquipmentID EquipmentID;
    public string Desciption;
    public SetID SetID;
    public int Slot;
    public HeroParameter AddPoint;
}
[Serializable]
public class SetEquipmentModelData
{
    public SetID SetID;
    public string Desciption;
}
[System.Serializable]
public class HeroParameter
{
    public string Name;
    public string HeroClass;

    /// <summary>
    /// levelPromote and levelUpgrade start at 1, and the JSON constructor of HeroModelData does not
    /// change them.
    /// </summary>
    public int levelPromote = 1;

    public int levelUpgrade = 1;

    public int HeroStar;

    public int levelHero;

    public float MinDamage;

    public float MaxDamage;

    public float Hp;

    public float Def;

    public float DefRegen;

    public int power;

    public int Agi;

    public float Crit;

    public float CritValue;

    public float Mana;

    /// <summary>
    /// The constructor sets _speed to int.MaxValue to mean "not set". Speed returns the assigned
    /// value once the setter has run, and otherwise derives a value from Agi.
    /// </summary>
    float _speed;

    public float FireRate
    {
        get
        {
            // 0.999^Agi: Agi 0 gives 1, Agi 100 gives about 0.905, so each point of Agi lowers the
            // result slightly.
            return Mathf.Pow(0.999f, Agi);
        }
    }

    public float Speed
    {
        get
        {
            if (_speed != int.MaxValue) return _speed;
            // Above 100 Agi, each point adds 0.002: Agi 150 gives 4 + 0.1 = 4.1. At or below 100,
            // each missing point subtracts 0.001: Agi 50 gives 4 − 0.05 = 3.95, and Agi 100 gives
            // exactly 4.
            float agi = (Agi - 100) * 0.2f / 100;
            if (Agi <= 100)
            {
                agi = -(100 - Agi) * 0.1f / 100;
            }
            return 4 + agi;
        }
        set
        {
            _speed = value;
        }
    }

    public float EvasionRate
    {
        get
        {
            // This is one minus FireRate: Agi 0 gives 0 and Agi 100 gives about 0.095.
            return 1 - Mathf.Pow(0.999f, Agi);
        }
    }

    public float ManaRegen;

    public float SeekRange;

    public float BulletSpeed;

    public HeroParameter()
    {
        _speed = int.MaxValue;
    }
    public float GetCritValue()
    {
        // Same curve as EvasionRate, applied to Crit and rounded to two places: Crit 100 gives 1 −
        // 0.9048 ≈ 0.0952, which becomes 0.1.
        return (float)Math.Round((1 - Mathf.Pow(0.999f, Crit)), 2);
    }
}
