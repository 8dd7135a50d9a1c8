/*
 * The state of a creep (EnemyController.EnemyState). Every creep switches over it in this order:
 * it comes in (Income), patrols or stands, finds the hero in its seek zone and moves around it,
 * attacks, is hurt, uses its skill (Treant) and dies.
 */
public enum ENEMY_STATE
{
    Idle,
    Patrol,
    FindPlayer,
    AttackPlayer,
    Hurt,
    Income,
    Die,
    Skill
}
