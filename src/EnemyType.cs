/*
 * Runs each enemy's skill loop. After a fixed or random wait it picks one of the EnemySkill
 * components on the same object at random and calls its Skill, and while that skill runs the enemy
 * is stopped and hit reactions are off. The skill must call SkillOverReCoolTime when it is done.
 * That call clears the flags and starts the wait again, so casting and cool-down take turns while
 * the object stays active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
						 
[RequireComponent(typeof(Enemy))]
public class EnemyType : MonoBehaviour
{
    [HideInInspector]
    public Transform transform;
    [HideInInspector]
    public Enemy enemy;
    
    /// <summary>
    /// Filled from this object's EnemySkill components in Awake, but only if nothing assigned it
    /// first. If the array is empty, SkillCast does nothing and no further wait is started.
    /// </summary>
    protected EnemySkill[] mySkillList;

    [SerializeField]
    protected float intervalTime = 5f;
    [SerializeField]
    protected bool isIntervalRandom;
    [SerializeField]
    protected float randomMin;
    [SerializeField]
    protected float randomMax = 10f;

    [SerializeField]
    protected Transform modelTrans;

    EnemyMoving enemyMoving;

    int nowSkillNum = -1;
    
    void Awake()
    {
        enemy = GetComponent<Enemy>();
        if (mySkillList == null)
            mySkillList = GetComponents<EnemySkill>();
        transform = GetComponent<Transform>();
        enemyMoving = GetComponent<EnemyMoving>();
        if (modelTrans == null)
            modelTrans = transform.FindChild("Model");
    }

    public virtual void OnEnable()
    {
        StartCoroutine(SkillCoolTimeCoroutine());   
    }

    IEnumerator SkillCoolTimeCoroutine()
    {
        WaitForSeconds wait = new WaitForSeconds(intervalTime);
        if (isIntervalRandom)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(randomMin, randomMax));
        }
        else
        {
            yield return wait;
        }
        if (!enemy.isDie)
            SkillCast();
    }

    public void SkillOverReCoolTime()
    {
        if(enemyMoving)
            enemyMoving.isMovePushed = false;
        enemy.isEnemyStop = false;
        nowSkillNum = -1;
        enemy.isReactionHit = true;
        // Coroutines cannot start on an inactive object, so the restart is skipped there. OnEnable
        // starts a new wait when the object is enabled again.
        if(gameObject.activeSelf)
            StartCoroutine(SkillCoolTimeCoroutine());                  
    }

    public virtual void SkillCast()
    {
        if (mySkillList.Length > 0)
        {
            enemy.isReactionHit = false;
            enemy.isEnemyStop = true;
            int id = UnityEngine.Random.Range(0, mySkillList.Length);
            nowSkillNum = id;
            if (enemy.IsInvoking("HitOver"))
            {
                enemy.CancelInvoke("HitOver");
            }
            mySkillList[id].Skill();            
        }
    }

    public void StopSkill()
    {
        if (nowSkillNum != -1)
        {
            mySkillList[nowSkillNum].StopAllCoroutines();
        }
    }
}
