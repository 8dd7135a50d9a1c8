/*
 * Daily is pinned to 1, so Weekly is 2 and AllTime is 3.
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly,
        AllTime
    }
}
