/*
 * Holds the player's profile and currency state, mostly in Protected wrappers that are read and
 * written through get and set. SetPlayerGold and SetPlayerDiamon log each change to Firebase
 * Analytics, store the new value and play a sound loaded from an asset bundle. SetPlayerStamina
 * stores the energy value and refreshes the main menu's text when that menu exists.
 */
using Firebase.Analytics;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerDataModel
{
	public int GainTime;
	public string PlayerName;
	public string avataType;
	public ProtectedLong PlayerExp;
	public ProtectedLong MaxEXP;
	public int CurrentRuneStone;
	public List<Sprite> avataPlayers;
	public ProtectedFloat Energy;
	public ProtectedInteger Chance;
	public ProtectedInteger TurnExchangeStamina;
	public ProtectedInteger TurnExchangeGold;
	public ProtectedInteger NumberBuyIAP;
	public int MaxStamina;
	public ProtectedLong Gold;
	public ProtectedLong Diamond;
	public ProtectedInteger Level;
	public ProtectedInteger Rank;
	public ProtectedInteger Stars;
	public ProtectedInteger TurnBuyAstrology;
	public Sprite Avatar;

	public List<int> ExpEachLevel;

	/// <summary>
	/// Defaults are the name "Guest", zero for every protected counter, and empty lists. The plain
	/// ints GainTime, CurrentRuneStone and MaxStamina also start at 0.
	/// </summary>
	public PlayerDataModel()
	{
		PlayerName = "Guest";
		PlayerExp = new ProtectedLong(0L);
		Energy = new ProtectedFloat(0f);
		Gold = new ProtectedLong(0L);
		Diamond = new ProtectedLong(0L);
		Level = new ProtectedInteger(0);
		MaxEXP = new ProtectedLong(0L);
		Rank = new ProtectedInteger(0);
		Stars = new ProtectedInteger(0);
		avataPlayers = new List<Sprite>();
		ExpEachLevel = new List<int>();
		Chance = new ProtectedInteger(0);
		TurnExchangeGold = new ProtectedInteger(0);
		TurnExchangeStamina = new ProtectedInteger(0);
		NumberBuyIAP = new ProtectedInteger(0);
		TurnBuyAstrology = new ProtectedInteger(0);
	}


	public void SetPlayerGold(long value)
	{
		// The comparison happens before the set. A drop logs sink_gold with the amount spent;
		// anything else logs source_gold with the gain. For example, 500 to 300 logs sink 200, 300
		// to 500 logs source 200, and equal values log source 0.
		if(Gold.get() > value)
        {
			FirebaseAnalytics.LogEvent("sink_gold", "number", Gold.get() - value);
        }else
        {
			FirebaseAnalytics.LogEvent("source_gold", "number", - Gold.get() + value);
		}

		Gold.set(value);

		SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_EffectGold"), false);
    }
    /// <summary>
    /// Works the same way as the gold setter, using the sink_diamond and source_diamond events and
    /// the diamond sound.
    /// </summary>
    public void SetPlayerDiamon(long value)
    {
		if (Diamond.get() > value)
		{
			FirebaseAnalytics.LogEvent("sink_diamond", "number", Diamond.get() - value);
		}
		else
		{
			FirebaseAnalytics.LogEvent("source_diamond", "number", -Diamond.get() + value);
		}

		Diamond.set(value);
		SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_EffectDiamond"), false);
    }
    public void SetPlayerStamina(float value)
	{
		Energy.set(value);
		// The null check lets stamina be set while the main menu is not loaded; the text only
		// refreshes when it is.
		if (UIMainMenu.Instance != null)
		{
			UIMainMenu.Instance.OnUpdateStaminaText();
		}
	}
}
