/*
 * Reads three object lists from the inherited response data under the keys "data", "first" and
 * "last", and wraps each in an enumerable with a converter that turns every item into a typed
 * entry. Each property read builds a new enumerable, so nothing is cached between calls.
 */
namespace GameSparks.Api.Responses
{
	using System.Collections.Generic;
	using GameSparks.Core;
	using GameSparks.Api;
	using GameSparks.Api.Messages;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
    public class AroundMeLeaderboardResponse_HIGHT_SCORE_LB : AroundMeLeaderboardResponse{
        
		/// <summary>
		/// Hands the raw reply to the base class, whose response field the getters below read.
		/// </summary>
		public AroundMeLeaderboardResponse_HIGHT_SCORE_LB (GameSparks.Core.GSData data) : base(data){}
		public GSEnumerable<_LeaderboardEntry_HIGHT_SCORE_LB> Data_HIGHT_SCORE_LB{
			get{
				// The lambda turns each raw list item into a typed entry.
				return new GSEnumerable<_LeaderboardEntry_HIGHT_SCORE_LB>(response.GetObjectList("data"), (data) => {return new _LeaderboardEntry_HIGHT_SCORE_LB(data);});
			}
		}
		
		public GSEnumerable<_LeaderboardEntry_HIGHT_SCORE_LB> First_HIGHT_SCORE_LB{
			get{
				return new GSEnumerable<_LeaderboardEntry_HIGHT_SCORE_LB>(response.GetObjectList("first"), (data) => {return new _LeaderboardEntry_HIGHT_SCORE_LB(data);});
			}
		}
		
		public GSEnumerable<_LeaderboardEntry_HIGHT_SCORE_LB> Last_HIGHT_SCORE_LB{
			get{
				return new GSEnumerable<_LeaderboardEntry_HIGHT_SCORE_LB>(response.GetObjectList("last"), (data) => {return new _LeaderboardEntry_HIGHT_SCORE_LB(data);});
			}
		}
        
    }
}
