/*
 * Flat model of one cash-shop item read from a JSON node. Every field comes from the key with the
 * same name, except classHero, which reads "class". Sorting a list of these orders it by rarely,
 * ascending, through CompareTo.
 */
using System;
using SimpleJSON;

public class ItemCashShopModel : IComparable<ItemCashShopModel>
{
	public string shortCode;
	public string name;
	public string image;
	public int tradeStatus;
	public int requiredLevel;
	public string classHero;
	public string stack;
	public long buyGold;
	public long buyDiamond;
	public long sellGold;
	public string setname;
	public int level;
	public int currentSocket;
	public int maxSocket;
	public string description;
	public float HP;
	public float Mana;
	public float ManaRenge;
	public float Range;
	public float Speed;
	public float Atk;
	public float Def;
	public float Crit;
	public float Agi;
	public float FireRate;
	public int rarely;
	public float DefRegen;
	public string type;

	public ItemCashShopModel()
	{
	}

	public ItemCashShopModel(JSONNode node)
	{
		shortCode = node["shortCode"].Value;
		name = node["name"].Value;
		image = node["image"].Value;
		tradeStatus = node["tradeStatus"].AsInt;
		requiredLevel = node["requiredLevel"].AsInt;
		classHero = node["class"].Value;
		stack = node["stack"].Value;
		buyGold = node["buyGold"].AsLong;
		buyDiamond = node["buyDiamond"].AsLong;
		sellGold = node["sellGold"].AsLong;
		setname = node["setname"].Value;
		level = node["level"].AsInt;
		currentSocket = node["currentSocket"].AsInt;
		maxSocket = node["maxSocket"].AsInt;
		description = node["description"].Value;
		HP = node["HP"].AsFloat;
		Mana = node["Mana"].AsFloat;
		ManaRenge = node["ManaRenge"].AsFloat;
		Range = node["Range"].AsFloat;
		Speed = node["Speed"].AsFloat;
		Atk = node["Atk"].AsFloat;
		Def = node["Def"].AsFloat;
		Crit = node["Crit"].AsFloat;
		Agi = node["Agi"].AsFloat;
		FireRate = node["FireRate"].AsFloat;
		rarely = node["rarely"].AsInt;
		DefRegen = node["DefRegen"].AsFloat;
		type = node["type"].Value;
	}

	/// <summary>
	/// Only rarely is compared, so items with equal rarely compare as 0 and List.Sort does not keep
	/// their relative order.
	/// </summary>
	public int CompareTo(ItemCashShopModel other)
	{
		return rarely.CompareTo(other.rarely);
	}
}
