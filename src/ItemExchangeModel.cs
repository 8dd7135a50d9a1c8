/*
 * Holds one exchange row from JSON: a numeric shortCode, a Stamina amount with its diamond price,
 * and a Gold amount with its diamond price.
 */
using SimpleJSON;

public class ItemExchangeModel
{
	public int shortCode;
	public int Stamina;
    public long DiamondBuyStamina;
    public long Gold;
    public long DiamondBuyGold;
    
    public ItemExchangeModel()
    {
    }

    public ItemExchangeModel(JSONNode node)
    {
		shortCode = node["shortCode"].AsInt;
		Stamina = node["Stamina"].AsInt;
		DiamondBuyStamina = node["DiamondBuyStamina"].AsLong;
        Gold = node["Gold"].AsLong;
        DiamondBuyGold = node["DiamondBuyGold"].AsLong;
    }
}
