/*
 * Small slime that removes itself from its SlimeSpawnMini's tracked list whenever it is disabled.
 */
#region System

using UnityEngine;

#endregion

[RequireComponent(typeof(Enemy))]
public class EnemySlime_mini : EnemyType
{
    public SlimeSpawnMini ssm;

    private void OnDisable()
    {
        if (ssm != null)
        {
            ssm.RemoveEnemyMini(GetComponent<Enemy>());
        }
    }
}
