/*
 * Wanders an enemy in short random steps. One coroutine picks a nearby target, kept inside the
 * block area's x range and a vertical band. Another moves toward that target at constant speed,
 * switches between move and idle animations, and turns the model to face the direction of travel.
 * The two share targetPosition, and both wait while enemy.isEnemyStop is set.
 */
#region

using System.Collections;
using UnityEngine;

#endregion

[RequireComponent(typeof(Enemy))]
public class MimicMoving : MonoBehaviour
{
    /// <summary>
    /// Hides the inherited Component.transform with a reference cached in Awake.
    /// </summary>
    [HideInInspector] public Transform transform; // Local Transform

    private Enemy enemy;

    public float moveSpeedPerSec = 0.5f;
    /// <summary>
    /// Vector3.zero counts as "no target", so MoveCoroutine stands still until
    /// SetTargetRandomPosition writes a target.
    /// </summary>
    private Vector3 targetPosition = Vector3.zero;

    private void Awake()
    {
        if (enemy == null)
        {
            enemy = GetComponent<Enemy>();
        }

        transform = GetComponent<Transform>();
    }

    private void OnEnable()
    {
        StartCoroutine(SetTargetRandomPosition());
        StartCoroutine(MoveCoroutine());
    }

    // Target까지 일정한 Speed로 이동.
    // 이하의 기능은 Coroutine.
    private IEnumerator MoveCoroutine()
    {
        yield return null;
        while (true)
        {
            if (enemy.isEnemyStop)
            {
                yield return null;
                continue;
            }

            if (targetPosition == Vector3.zero)
            {
                yield return null;
                continue;
            }

            Vector3 dir = targetPosition - transform.position;
            Vector3 moveVec = dir.normalized * moveSpeedPerSec * Time.deltaTime;


            // Arrival test: if the remaining distance fits in one frame's step, the enemy stops
            // instead of overshooting. For example, speed 0.5 at 60 fps gives a step of about
            // 0.0083.
            if (dir.magnitude <= moveSpeedPerSec * Time.deltaTime)
            {
                if (enemy.anim != null)
                {
                    AnimatorStateInfo aniStateInfo = enemy.anim.GetCurrentAnimatorStateInfo(0);
                    if (aniStateInfo.IsName("move") && !aniStateInfo.IsName("hit"))
                    {
                        enemy.anim.CrossFade("idle", 0.1f);
                    }
                }

                // While waiting 1 to 1.5 s and while the new target is being picked,
                // targetPosition stays at the old, already reached point.
                yield return new WaitForSeconds(Random.Range(1.0f, 1.5f));
                StartCoroutine(SetTargetRandomPosition());
            }
            else
            {
                // Moving right turns the model 180 degrees around Y. Moving left or straight up or
                // down uses the default rotation.
                if (moveVec.x > 0)
                {
                    enemy.modelTrans.localRotation = Quaternion.Euler(0, 180, 0);
                }
                else
                {
                    enemy.modelTrans.localRotation = Quaternion.identity;
                }

                if (enemy.anim != null)
                {
                    AnimatorStateInfo aniStateInfo = enemy.anim.GetCurrentAnimatorStateInfo(0);
                    if (!aniStateInfo.IsName("hit") && !aniStateInfo.IsName("move"))
                    {
                        enemy.anim.Play("move");
                    }
                }

                transform.Translate(moveVec);
            }

            yield return null;
        }
    }

    private IEnumerator SetTargetRandomPosition()
    {
        yield return new WaitUntil(() => !enemy.isEnemyStop);
        // The horizontal step is +0.35 or -0.35 at random. The vertical step is -0.4, +0.4 or 0,
        // each with one chance in three.
        Vector3 nextPlus = new Vector3(Random.Range(0, 2) == 0 ? 0.35f : -0.35f ,0,0);

        var rand = Random.Range(0, 3);

        if (rand == 0)
        { // Down
            nextPlus.y = -0.4f;
        }
        else if (rand == 1) 
        { // Up
            nextPlus.y = 0.4f;
        }

        targetPosition = transform.position + nextPlus;

        // A target outside the block range is moved 0.7 back the other way. For example, 0.1 left
        // of startPosX ends up 0.6 inside it.
        if (targetPosition.x < BlockManager.Instance.startPosX)
        {
            targetPosition.x += 0.7f;

        }
        else if (targetPosition.x > BlockManager.Instance.endPosX)
        {
            targetPosition.x -= 0.7f;
        }

        // Keeps y roughly within 1.5 to 3 by pulling the target 0.8 back. For example, y 3.2
        // becomes 2.4.
        if (targetPosition.y > 3) 
        {
            targetPosition.y -= 0.8f;

        }
        else if (targetPosition.y < 1.5f) 
        {
            targetPosition.y += 0.8f;
        }
    }
}
