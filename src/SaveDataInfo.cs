/*
 * Saved progress that LevelAstrologyDetail compares against: the highest astrology level index
 * unlocked, from the GET_LEVEL_ASTROLOGY reply (RequestData.GetLevelAstrology).
 */
public static class SaveDataInfo
{
    public static int LevelAstrologyID;
}
