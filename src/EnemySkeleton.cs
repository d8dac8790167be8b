/// <summary>
/// Makes the skeleton enemy an EnemyType with no members beyond the base class.
/// </summary>
public class EnemySkeleton : EnemyType
{
}
