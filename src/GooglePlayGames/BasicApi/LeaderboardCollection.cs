/*
 * Numbering starts at 1, so Public is 1 and Social is 2, and zero matches no member.
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardCollection
    {
        Public = 1,
        Social
    }
}
