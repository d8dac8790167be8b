#region System


#endregion

public class EnemySkeleton : EnemyType
{
}
