/*
 * The three bosses. A member's name is the boss's prefab name in the boss bundle (and, after
 * "UIWarning", the name of its warning prefab), and its integer indexes
 * DataBossDefault.bossModels: Boss1 is the dragon, Boss2 the ice phoenix, Boss3 Anubis.
 */
public enum BossType
{
    Boss1,
    Boss2,
    Boss3
}
