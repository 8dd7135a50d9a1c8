// Stand-in for the GameSparks SDK's response classes the game uses (GameSparks.Api.Responses), the generated leaderboard
// entry type the src fragment AroundMeLeaderboardResponse_HIGHT_SCORE_LB needs, and the namespaces that fragments import
// (GameSparks.Api.Messages, GameSparks.Platforms with IGameSparksTimer).
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class LogEventResponse : GSTypedResponse
    {
        public LogEventResponse(GSData data) : base(data) { }
    }

    public class AuthenticationResponse : GSTypedResponse
    {
        public AuthenticationResponse(GSData data) : base(data) { }

        public string DisplayName { get { return response.GetString("displayName"); } }
    }

    public class AroundMeLeaderboardResponse : GSTypedResponse
    {
        public AroundMeLeaderboardResponse(GSData data) : base(data) { }
    }

    public class _LeaderboardEntry_HIGHT_SCORE_LB : GSData
    {
        public _LeaderboardEntry_HIGHT_SCORE_LB(GSData data) : base(data) { }
    }
}

namespace GameSparks.Api.Messages
{
    // Imported by a src fragment; nothing in it is used. A type is needed for the namespace to exist for src.
    internal static class NamespaceMarker { }
}

namespace GameSparks.Platforms
{
    public interface IGameSparksTimer { }
}
