/*
 * Small skeleton spawned by SkeletonSpawnMini. It takes itself off its spawner's list when
 * disabled, and two frames after each enable it sets its model to half scale.
 */
#region System

using System.Collections;

#endregion

public class EnemySkeleton_mini : EnemyType
{
    public SkeletonSpawnMini ssm;

    private void OnDisable()
    {
        if (ssm != null)
        {
            // Removing itself means the spawner's OnDisable will not call Die on this mini again.
            ssm.RemoveEnemyMini(GetComponent<Enemy>());
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();
        StartCoroutine(OnEnableNextFrame());
    }

    private IEnumerator OnEnableNextFrame()
    {
        yield return null;
        yield return null;
        if (modelTrans != null)
        {
            modelTrans.localScale = new UnityEngine.Vector3(0.5f, 0.5f, 0.5f);

        }
    }
}
