/*
 * A boss's health band (BossController.bossHP): above 80 % of its HP, between 40 % and 80 %, and
 * 40 % or less. The bosses choose their skills by band.
 */
public enum BOSS_HP
{
    HIGHTHP,
    NOMARHP,
    LOWHP
}
