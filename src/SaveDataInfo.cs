/*
 * Saved progress that LevelAstrologyDetail compares against: the highest astrology level index
 * unlocked. Nothing in the game writes it.
 */
public static class SaveDataInfo
{
    public static int LevelAstrologyID;
}
