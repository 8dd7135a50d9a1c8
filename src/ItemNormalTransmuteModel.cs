using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SimpleJSON;

[Serializable]
public class MaterialNormal
{
	public string ItemType;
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
			string[] str = itemIds[i].Value.Split('_');
			if (str.Length > 0)
			{
				if (str[0] == "common" || str[0] == "uncommon" || str[0] == "rare" || str[0] == "epic" || str[0] == "legendary" || str[0] == "divine" )
				{
					 StringBuilder strtemp =  new StringBuilder();
					 strtemp.Append(str[0]);
					 strtemp.Append("_");
					 strtemp.Append(str[1]);
					ListItem.Add(new MaterialNormal(strtemp.ToString(), str[2]));
				}
				else
				{
					ListItem.Add(new MaterialNormal(str[0], str[1]));
				}
				
			}
		}
		gold = node["gold"].AsLong;
		type = node["type"].Value;
		classItem = node["class"].Value;
		stackItem = node["stack"].Value;
	}
}
