/// <summary>
/// Holds the Play Games leaderboard and achievement IDs as compile-time string constants.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_high_score = "YOUR_LEADERBOARD_ID";
    public const string achievement_achievement_1 = "YOUR_ACHIEVEMENT_ID";
}
