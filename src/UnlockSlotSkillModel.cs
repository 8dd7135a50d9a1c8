/*
 * Holds one skill-slot unlock row: a numeric shortCode, the required level and the diamond cost,
 * each read from the JSON key of the same name.
 */
using SimpleJSON;

public class UnlockSlotSkillModel
{
	public int shortCode;
	public int level;
	public int diamond = 0;

	public UnlockSlotSkillModel()
	{
	}

	public UnlockSlotSkillModel(JSONNode node)
	{
		shortCode = node["shortCode"].AsInt;
		level = node["level"].AsInt;
		diamond = node["diamond"].AsInt;
	}
}
