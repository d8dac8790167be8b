/*
 * Makes a slime enemy wander. It picks a spot 0.35 units to the left or right, walks there at
 * moveSpeedPerSec, idles for 1 to 1.5 seconds and then picks again. The two coroutines started in
 * OnEnable share targetPosition: SetTargetRandomPosition writes it once the enemy is no longer
 * stopped, and MoveCoroutine reads it every frame. Movement also sets which way the model faces
 * and switches between the move and idle animations, never cutting into a hit animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Enemy))]
public class SlimeMoving : MonoBehaviour
{
    /// <summary>
    /// Hides Component.transform with a field cached in Awake, which both coroutines use.
    /// </summary>
    [HideInInspector]
    public Transform transform = null;

    private Enemy enemy = null;

    public float moveSpeedPerSec = 0.5f;
    
    private Vector3 targetPosition = Vector3.zero;
    
    private void Awake()
    {
        if(enemy == null)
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
    
    private IEnumerator MoveCoroutine()
    {
        yield return null;
        
        while (true)
        {
            if(enemy.isEnemyStop)
            {
                yield return null;
                continue;
            }
            
            // Zero stands for no target; it stays that way until the first SetTargetRandomPosition
            // has written one.
            if(targetPosition == Vector3.zero)
            {
                yield return null;
                continue;
            }
            
            Vector3 dir = targetPosition - transform.position;
            
            Vector3 moveVec = dir.normalized * moveSpeedPerSec * Time.deltaTime;
            
            // 지나쳤으면 목적지 초기화
            if(dir.magnitude <= moveSpeedPerSec * Time.deltaTime)
            {
                if(enemy.anim != null)
                {
                    AnimatorStateInfo animInfo = enemy.anim.GetCurrentAnimatorStateInfo(0);
            
                    if(animInfo.IsName("move") && !animInfo.IsName("hit"))
                    {
                        enemy.anim.CrossFade("idle", 0.1f);
                    }
                }
                
                yield return new WaitForSeconds(Random.Range(1.0f, 1.5f));
                
                StartCoroutine(SetTargetRandomPosition());
            }
            // 아직 도달하지 못했으면 이동
            else
            {
                if(moveVec.x > 0)
                {
                    // Rotates the model 180° about Y while moving toward +x, and keeps the
                    // identity rotation otherwise.
                    enemy.modelTrans.localRotation = Quaternion.Euler(0, 180, 0);
                }
                else
                {
                    enemy.modelTrans.localRotation = Quaternion.identity;
                }
                
                if(enemy.anim != null)
                {
                    AnimatorStateInfo animInfo = enemy.anim.GetCurrentAnimatorStateInfo(0);
            
                    if(!animInfo.IsName("hit") && !animInfo.IsName("move"))
                    {
                        enemy.anim.Play("move");
                    }
                }
                transform.Translate(moveVec, Space.World);
            }
            
            yield return null;
        }
    }
    
    // 목표지점을 랜덤으로 정하는 코루틴
    private IEnumerator SetTargetRandomPosition()
    {
        yield return new WaitUntil(() => !enemy.isEnemyStop);
        
        // Left or right is picked with equal odds, 0.35 units from the current position.
        targetPosition = transform.position + new Vector3(Random.Range(0, 2) == 0 ? 0.35f : -0.35f, 0, 0);
        
        // A target outside BlockManager's x range is moved 0.7 the other way, which mirrors it
        // across the current position: at x 1.0 with endPosX 1.2, the target 1.35 becomes 0.65.
        if(targetPosition.x < BlockManager.Instance.startPosX)
        {
            targetPosition.x += 0.7f;
        }
        else if(targetPosition.x > BlockManager.Instance.endPosX)
        {
            targetPosition.x -= 0.7f;
        }
        
        yield return null;
    }
}
