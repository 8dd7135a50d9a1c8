/*
 * Describes a normal transmute recipe. Each "itemIDS" string is split on underscores into a
 * material type and a count, and the recipe also carries a gold cost, type, class and stack.
 * MaterialNormal keeps both the type and the count as strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SimpleJSON;

[Serializable]
public class MaterialNormal
{
	public string ItemType;
	/// <summary>
	/// The count stays a string; any arithmetic on it needs parsing first.
	/// </summary>
	public string Number;

	public MaterialNormal(string type, string number)
	{
		ItemType = type;
		Number = number;
	}
}

public class ItemNormalTransmuteModel
{
	public string shortCode;
	public List<MaterialNormal> ListItem;
	public long gold;
	public string type;
	public string classItem;
	public string stackItem;

	public ItemNormalTransmuteModel()
	{
	}
	public ItemNormalTransmuteModel(JSONNode node)
	{
		shortCode = node["shortCode"].Value;
		JSONArray  itemIds = node["itemIDS"].AsArray;
		ListItem = new List<MaterialNormal>();
		for (int i = 0; i < itemIds.Count; i++)
		{
			// When the first part is a rarity word, the first two parts together form the type.
			// For example, "rare_ring_3" gives type "rare_ring" and number "3", while "gem_5"
			// gives "gem" and "5".
			string[] parts = itemIds[i].Value.Split('_');
			if (parts.Length > 0)
			{
				if (parts[0] == "common" || parts[0] == "uncommon" || parts[0] == "rare" || parts[0] == "epic" || parts[0] == "legendary" || parts[0] == "divine" )
				{
					 StringBuilder itemName =  new StringBuilder();
					 itemName.Append(parts[0]);
					 itemName.Append("_");
					 itemName.Append(parts[1]);
					ListItem.Add(new MaterialNormal(itemName.ToString(), parts[2]));
				}
				else
				{
					ListItem.Add(new MaterialNormal(parts[0], parts[1]));
				}
				
			}
		}
		gold = node["gold"].AsLong;
		type = node["type"].Value;
		classItem = node["class"].Value;
		stackItem = node["stack"].Value;
	}
}
