/*
 * The weapon a war troll throws: an enemy bullet that hurts the hero it hits.
 */
public class BulletWarTroll : BulletEnemy
{
}
