/*
 * Declares a Play Games stats client whose loadPlayerStats returns a pending result for a given
 * API client, and the result type that yields PlayerStats.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Common.Data;

namespace Com.Google.Android.Gms.Games.Stats
{
  public interface Stats 
  {
    PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats (GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
  }

  public interface Stats_LoadPlayerStatsResult : Result
  {
    PlayerStats getPlayerStats ();
  }
}
