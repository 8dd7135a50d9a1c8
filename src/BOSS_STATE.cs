/*
 * What a boss is doing (BossController.statePresent): the bosses' AI picks its next move from it.
 */
public enum BOSS_STATE
{
    IDLE,
    PATROL,
    CHASSING,
    ATK,
    FLY,
    SKILL1,
    SKILL2,
    SKILL3,
    SKILL4,
    SKILL5,
    DIE
}
