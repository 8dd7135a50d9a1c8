/*
 * State shared between the menu and a level: which mode the next level is played in and which
 * astrology level was chosen. The tutorial never sets the mode, so it starts as CAMPAIGN.
 */
public static class GlobalData
{
    public static MODE_GAME ModeGame { get; set; } = MODE_GAME.CAMPAIGN;

    /// <summary>
    /// The astrology level chosen in UIAstrology.StartLevel (the model's level value).
    /// </summary>
    public static int IDLevelAstrology;

    /// <summary>
    /// Read by LevelAstrologyDetail to grey out levels above the player's; set from the GET_LEVEL_ASTROLOGY reply.
    /// </summary>
    public static bool isUnLockLevelAstrology;
}
