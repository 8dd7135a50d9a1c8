/*
 * Parses one skill entry from JSON: its identity, control type, slot, costs, combat numbers, and
 * an AddParameter HeroParameter of stat bonuses. The name and description pass through
 * Language.GetKey. CompareTo orders skills by SkillID.
 */
using System;
using SimpleJSON;
using UnityEngine;

[Serializable]
public class SkillModelData : IComparable<SkillModelData>
{
	public TYPE_OF_SKILL_CONTROLL TypeOfControll;
	public SkillID SkillID;
	public string SkillName;
	public string Hero;
	public string Description;
	public int Level;
	public float ManaCost;
	public float Damage;
	public float Cooldown;
	public long GoldCost;
	public long OtherCost;
	public long DiamondCost;
	public float Range;
	public float Duration;
	public float BulletSpeed;
	public int Slot;
	public int skillLock;
	public int NumberPieces;

	public HeroParameter AddParameter;

	public SkillModelData()
	{

	}

	public SkillModelData(JSONNode node)
	{
		if (node["SkillID"] != null)
		{
			SkillID = (SkillID)Enum.Parse(typeof(SkillID), node["SkillID"].Value);
		}
		// TypeOfControll is read as an int and turned into a string for Enum.Parse. Enum.Parse
		// accepts numeric strings and returns that underlying value.
		TypeOfControll = (TYPE_OF_SKILL_CONTROLL)Enum.Parse(typeof(TYPE_OF_SKILL_CONTROLL), node["TypeOfControll"].AsInt.ToString());
		Hero = node["Hero"].Value;
		Slot = node["Slot"].AsInt;
		SkillName = Language.GetKey(node["SkillName"].Value);
		Description = Language.GetKey(node["Description"].Value);
		Level = Mathf.RoundToInt(node["SkillLevel"].AsInt);
		// ManaCost is rounded to a whole number, so 12.6 in the data becomes 13.
		ManaCost = Mathf.RoundToInt(node["ManaCost"].AsFloat);
		Damage = node["SkillDamage"].AsFloat;
		Cooldown = node["CoolDown"].AsFloat;

		GoldCost = Mathf.RoundToInt(node["GoldCost"].AsLong);
		OtherCost = Mathf.RoundToInt(node["OtherCost"].AsLong);
		DiamondCost = Mathf.RoundToInt(node["DiamondCost"].AsLong);
		Range = node["RangeSkill"].AsFloat;
		Duration = node["Duration"].AsFloat;
		BulletSpeed = node["BulletSpeed"].AsFloat;
		skillLock = node["StatusLock"].AsInt;
		NumberPieces = node["NumPieces"].AsInt;

		AddParameter = new HeroParameter();
		AddParameter.MinDamage = node["MinDmg"].AsInt;
		AddParameter.MaxDamage = node["MaxDmg"].AsInt;
		AddParameter.Hp = node["HP"].AsInt;
		AddParameter.Agi = node["Agi"].AsInt;
		AddParameter.Crit = node["Crit"].AsInt;
		AddParameter.CritValue = node["CritValue"].AsInt;
		AddParameter.Mana = node["MaxMana"].AsInt;
		AddParameter.ManaRegen = node["ManaRegen"].AsInt;
		// AddParameter.SeekRange and AddParameter.BulletSpeed read the same RangeSkill and
		// BulletSpeed keys as the float fields above, but through AsInt.
		AddParameter.SeekRange = node["RangeSkill"].AsInt;
		AddParameter.BulletSpeed = node["BulletSpeed"].AsInt;
		AddParameter.Speed = node["Speed"].AsFloat;
	}

    /// <summary>
    /// Orders skills by the SkillID enum's underlying value.
    /// </summary>
    public int CompareTo(SkillModelData other)
    {
		return SkillID.CompareTo(other.SkillID);
    }
}
