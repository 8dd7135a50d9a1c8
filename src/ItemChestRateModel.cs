/*
 * Holds one chest-rate row: an integer ID, the item shortCode, the chest name and an integer Rate,
 * each copied from the JSON key of the same name.
 */
using SimpleJSON;

public class ItemChestRateModel
{
	public int ID;
	public string shortCode;
	public string Chest;
	public int Rate;

	public ItemChestRateModel()
	{
	}

	public ItemChestRateModel(JSONNode node)
	{
		ID = node["ID"].AsInt;
		shortCode = node["shortCode"].Value;
		Chest = node["Chest"].Value;
		Rate = node["Rate"].AsInt;

	}
}
