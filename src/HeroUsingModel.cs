/*
 * Builds a hero's full state from a server JSON node: identity, level and exp, the base stat
 * block, upgrade and promote costs, the equipped and unequipped equipment lists, and skills. Once
 * parsing is done, ResetHeroParametter derives heroParameter by cloning baseHeroParameter and
 * adding equipped item stats plus the set bonuses found in
 * DataManager.Instance.ListBonusSetNameModel. For the hero whose type matches
 * DataManager.Instance.HeroUsed, the constructor also rebuilds DataManager's
 * ShowNotificationOnOnBtnHero list of stack values. Skills can be looked up later by id or by
 * slot.
 */
using SimpleJSON;
using System;
using System.Collections.Generic;

[Serializable]
public class HeroUsingModel
{
	public HERO_TYPE type;
	public string Name;
	public int levelUpgrade;
	public int levelPromote;
	public int equiped;
	public int level;
	public int power;
	public int numberSlotSkill;
	public long currentExp;
	public int color;
	public int levelColor;

	/// <summary>
	/// baseHeroParameter holds the stats read from JSON. heroParameter is the derived copy that
	/// includes equipment and set bonuses, and every ResetHeroParametter call overwrites it.
	/// </summary>
	public HeroParameter baseHeroParameter;
	public HeroParameter heroParameter;
	public float RangeAtk;

	//Upgrade
	public long goldRequiredUpgrade;
	public long runstoneRequiredUpgrade;
	public long levelHeroRequiredUpgrade;

	//Promote
	public long goldRequiredPromote;
	public long soulStoneRequiredPromote;
	public long availableSoulStone;
	public long availableRunestone;
	public long requiredExp;

	public List<HeroEquipItemModel> listEquip;
	public List<HeroEquipItemModel> listEquipInStack;
	public List<SkillModelData> listSkill;

	#region Initial
	/// <summary>
	/// This constructor leaves listEquip and listEquipInStack null; only the JSON constructor fills
	/// them.
	/// </summary>
	public HeroUsingModel()
	{
		listSkill = new List<SkillModelData>();

		heroParameter = new HeroParameter();
		baseHeroParameter = new HeroParameter();
	}
	public HeroUsingModel(JSONNode node)
	{
		// Enum.Parse throws if shortCode does not name a HERO_TYPE member, so an unknown hero code
		// stops construction.
		type = (HERO_TYPE)Enum.Parse(typeof(HERO_TYPE), node["shortCode"].Value);
		color = node["color"].AsInt;
		levelColor = node["levelColor"].AsInt;

		JSONNode attribute = node["attribute"].AsObject;
		levelUpgrade = attribute["levelUpgrade"].AsInt;
		levelPromote = attribute["levelPromote"].AsInt;
		equiped = attribute["equiped"].AsInt;
		level = attribute["level"].AsInt;
		power = attribute["power"].AsInt;
		numberSlotSkill = attribute["numberSlotSkill"].AsInt;
		// The exp value is read with AsInt and widened into the long currentExp.
		currentExp = attribute["exp"].AsInt;

		baseHeroParameter = new HeroParameter();
		JSONNode heroNode = attribute["hero"].AsObject;
		baseHeroParameter.Speed = heroNode["Speed"].AsFloat;
		baseHeroParameter.Agi = heroNode["Agi"].AsInt;
		baseHeroParameter.Def = heroNode["Def"].AsFloat;
		baseHeroParameter.Hp = heroNode["HP"].AsFloat;
		baseHeroParameter.MaxDamage = heroNode["MaxDmg"].AsFloat;
		baseHeroParameter.BulletSpeed = heroNode["bulletSpeed"].AsFloat;
		baseHeroParameter.CritValue = heroNode["CritValue"].AsFloat;
		baseHeroParameter.Mana = heroNode["MaxMana"].AsFloat;
		baseHeroParameter.MinDamage = heroNode["MinDmg"].AsFloat;
		baseHeroParameter.SeekRange = heroNode["seekRange"].AsFloat;
		// RangeAtk is stored on the model rather than in baseHeroParameter, so the equipment pass
		// never changes it.
		RangeAtk = heroNode["RangeAtk"].AsFloat;
		baseHeroParameter.Crit = heroNode["Crit"].AsFloat;
		baseHeroParameter.ManaRegen = heroNode["ManaRenge"].AsFloat;
		baseHeroParameter.DefRegen = heroNode["DefRegen"].AsFloat;
		baseHeroParameter.HeroClass = heroNode["heroClass"].Value;
		baseHeroParameter.Name = heroNode["name"].Value;
		// Name is filled from the same key as baseHeroParameter.Name.
		Name = heroNode["name"].Value;


		JSONNode require = node["required"].AsObject;
		goldRequiredUpgrade = require["goldRequiredUpgrade"].AsLong;
		runstoneRequiredUpgrade = require["runstoneRequiredUpgrade"].AsLong;
		levelHeroRequiredUpgrade = require["levelHeroRequiredUpgrade"].AsLong;
		goldRequiredPromote = require["goldRequiredPromote"].AsLong;
		soulStoneRequiredPromote = require["soulStoneRequiredPromote"].AsLong;
		availableSoulStone = require["availableSoulStone"].AsLong;
		availableRunestone = require["availableRunestone"].AsLong;
		requiredExp = require["requiredExp"].AsLong;

		//List can su dung
		JSONArray listEqip = node["listEquippedEquipments"].AsArray;
		listEquip = new List<HeroEquipItemModel>();
		for (int i = 0; i < listEqip.Count; i++)
		{
			listEquip.Add(new HeroEquipItemModel(listEqip[i]["equipment"]));
		}

		//List chua su dung
		JSONArray listEqipInStack = node["listEquipments"].AsArray;
		listEquipInStack = new List<HeroEquipItemModel>();
		for (int i = 0; i < listEqipInStack.Count; i++)
		{
			listEquipInStack.Add(new HeroEquipItemModel(listEqipInStack[i]["item"]));
		}
        // Only the hero currently in use rebuilds the notification list, and it replaces
        // DataManager's list, so entries from an earlier load are dropped.
        if (type == DataManager.Instance.HeroUsed.type)
        {
            DataManager.Instance.ShowNotificationOnOnBtnHero = new List<string>();

            for (int i = 0; i < listEquipInStack.Count; i++)
            {
                // An unequipped item qualifies when its requiredLevel is at most the hero level
                // and no equipped item shares its stack; each stack is added only once. Example: a
                // level 10 hero with an unequipped stack "x" that needs level 8, and no equipped
                // "x", adds "x".
                if (listEquipInStack[i].requiredLevel <= level)
                {
                    bool isWear = true;

                        for (int j = 0; j < listEquip.Count; j++)
                        {
                            if (listEquip[j].stack == listEquipInStack[i].stack)
                            {
                                isWear = false;
                                break;
                            }
                        }


                    if (isWear && !DataManager.Instance.ShowNotificationOnOnBtnHero.Contains(listEquipInStack[i].stack))
                    { 
                        DataManager.Instance.ShowNotificationOnOnBtnHero.Add(listEquipInStack[i].stack);
                    }

                }
            }
		}

		JSONArray skill = node["skill"].AsArray;
		listSkill = new List<SkillModelData>();
		for (int i = 0; i < skill.Count; i++)
		{
			listSkill.Add(new SkillModelData(skill[i]));
		}
		// This call has to come after listEquip is built, because ResetHeroParametter sums over
		// it.
		ResetHeroParametter();
	}

	public void ResetHeroParametter()
	{
		// Starting from a fresh clone of the base lets repeated calls recompute the stats without
		// piling bonuses on top of earlier results.
		heroParameter = ToolsHelper.Clone(baseHeroParameter);
		Dictionary<string, int> listSetName = new Dictionary<string, int>();
		foreach (HeroEquipItemModel data in listEquip)
		{
			heroParameter.Agi += data.Agi;
			heroParameter.Def += data.Def;
			heroParameter.Hp += data.HP;
			// Atk is added to both MinDamage and MaxDamage, so the damage range moves up without
			// getting wider.
			heroParameter.MaxDamage += data.Atk;
			heroParameter.Mana += data.Mana;
			heroParameter.MinDamage += data.Atk;
			heroParameter.Crit += data.Crit;
			// Crit is rounded to two decimals after each item. Set-bonus Crit, added further down,
			// is not rounded.
			heroParameter.Crit = (float)Math.Round(heroParameter.Crit, 2);
			heroParameter.ManaRegen += data.ManaRenge;
			heroParameter.DefRegen += data.DefRegen;

			// Items with an empty setname are not counted. The dictionary holds the number of
			// equipped pieces in each set.
			if (data.setname != string.Empty)
			{
				if (!listSetName.ContainsKey(data.setname))
				{
					listSetName.Add(data.setname, 1);
				}
				else
				{
					listSetName[data.setname]++;
				}
			}
		}

		// For each set, every bonus row whose number is at most the equipped count is applied, so
		// tiers stack. With 4 pieces, rows for 2 and 4 both add and a row for 6 does not. Set
		// bonuses never change ManaRegen or DefRegen.
		foreach (var setName in listSetName.Keys)
		{
			List<BonusSetNameModel> listBonus = new List<BonusSetNameModel>();
			for (int i = 0; i < DataManager.Instance.ListBonusSetNameModel.Count; i++)
			{
				if (DataManager.Instance.ListBonusSetNameModel[i].setName == setName)
				{
					listBonus.Add(DataManager.Instance.ListBonusSetNameModel[i]);
				}
			}

			foreach (BonusSetNameModel itemBonus in listBonus)
			{
				if (itemBonus.number <= listSetName[setName])
				{
					heroParameter.Agi += itemBonus.Agi;
					heroParameter.Def += itemBonus.Def;
					heroParameter.Hp += itemBonus.Hp;
					heroParameter.MaxDamage += itemBonus.Atk;
					heroParameter.Mana += itemBonus.Mana;
					heroParameter.MinDamage += itemBonus.Atk;
					heroParameter.Crit += itemBonus.Crit;
				}
			}

		}
	}


	#endregion

	#region Skill
	/// <summary>
	/// Returns the first skill with that id. If there is no match it returns a new empty
	/// SkillModelData rather than null, unlike the slot lookup below.
	/// </summary>
	public SkillModelData GetSkillModelDataById(SkillID iD)
	{
		foreach (var item in listSkill)
		{
			if (item.SkillID == iD)
			{
				return item;
			}
		}
		return new SkillModelData();
	}
	/// <summary>
	/// Returns the first skill in that slot, or null when no skill uses it.
	/// </summary>
	public SkillModelData GetSkillModelDataBySlot(int slot)
	{
		foreach (var item in listSkill)
		{
			if (item.Slot == slot)
			{
				return item;
			}
		}
		return null;
	}
	#endregion

	/// <summary>
	/// Counts the equipped items whose setname equals SetName; a null listEquip gives 0.
	/// </summary>
	public int CountItemInset(string SetName)
	{
		int count = 0;
		if (listEquip != null)
		{
			for (int i = 0; i < listEquip.Count; i++)
			{
				if (listEquip[i].setname == SetName)
				{
					count += 1;
				}
			}
		}
		return count;
	}

}
