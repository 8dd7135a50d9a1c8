/*
 * Parses one inventory entry from JSON: the count and equip flag come from the top level, and the
 * item fields come from the nested "item" object. When isEquipment is true, isMaterial is set to 2
 * instead of being read. level, currentSocket, maxSocket and rarely are kept in ProtectedInteger
 * wrappers and written through set. buyGold and buyDiamond are not read here, so they keep their
 * default of 0.
 */
using SimpleJSON;
using System;

[Serializable]
public class InventoryModel
{
	public int number;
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
	public string image;
	public string setname;
	public int tradeStatus;
	public string name;
	public float Mana;
	public float HP;
	public float Atk;
	public float Crit;
	public float ManaRenge;
	public float Speed;
	public float Agi;
	public float Def;
	public float DefRegen;
	public float FireRate;
	public float Range;
	public int isMaterial;// 2 for equipment
	public ProtectedInteger level = new ProtectedInteger(0);
	public ProtectedInteger currentSocket = new ProtectedInteger(0);
	public ProtectedInteger maxSocket = new ProtectedInteger(0);
	public ProtectedInteger rarely = new ProtectedInteger(0);

	public InventoryModel()
	{
	}

	public InventoryModel(JSONNode jsonNode, bool isEquipment = false)
	{
		number = jsonNode["number"].AsInt;
		if (!isEquipment)
		{
			isMaterial = jsonNode["isMaterial"].AsInt;
		}
		else
		{
			isMaterial = 2;
		}
		// equip is only assigned when the key is present; otherwise it stays 0.
		if (!jsonNode["equip"].IsNull)
		{
			equip = jsonNode["equip"].AsInt;
		}
		JSONNode item = jsonNode["item"].AsObject;
		// idItem stays null when the item carries no id.
		if (!item["id"].IsNull)
		{
			idItem = item["id"].Value;
		}
		stack = item["stack"].Value;
		Mana = item["Mana"].AsFloat;
		requiredLevel = item["requiredLevel"].AsInt;
		HP = item["HP"].AsFloat;
		description = item["description"].Value;
		type = item["type"].Value;
		sellGold = item["sellGold"].AsLong;
		Crit = item["Crit"].AsFloat;
		ManaRenge = item["ManaRenge"].AsFloat;
		classHero = item["class"].Value;
		shortCode = item["shortCode"].Value;
		image = item["image"].Value;
		Speed = item["Speed"].AsFloat;
		Agi = item["Agi"].AsFloat;
		Def = item["Def"].AsFloat;
		DefRegen = item["DefRegen"].AsFloat;

		level.set(item["level"].AsInt);
		currentSocket.set(item["currentSocket"].AsInt);
		FireRate = item["FireRate"].AsFloat;
		Range = item["Range"].AsFloat;
		setname = item["setname"].Value;
		tradeStatus = item["tradeStatus"].AsInt;
		name = item["name"].Value;
		maxSocket.set(item["maxSocket"].AsInt);
		Atk = item["Atk"].AsFloat;
		rarely.set(item["rarely"].AsInt);
	}
}
