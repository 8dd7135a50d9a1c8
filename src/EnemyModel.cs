/// <summary>
/// Holds an enemy's type as a single public Enemy_TYPE field.
/// </summary>
public class EnemyModel
{
    public Enemy_TYPE type;
}
