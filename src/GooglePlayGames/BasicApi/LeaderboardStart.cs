/*
 * Numbering starts at 1, so TopScores is 1 and PlayerCentered is 2, and zero matches no member.
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered
    }
}
