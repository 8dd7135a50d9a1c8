/*
 * The state of an explosive crate (TrapExplosion): standing, hit, breaking. Idle is first, so a
 * crate that was never hit counts as standing.
 */
public enum EXPLOSION
{
    Idle,
    Hurt,
    Break
}
