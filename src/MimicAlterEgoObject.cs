/*
 * Behaviour for each mimic decoy. Two frames after enabling, it shows the closed pose and sets the
 * enemy's dieAction to heal the real mimic. When disabled, it removes itself from the body's
 * alterEgoList, which is what lets MimicAlterEgo end its wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MimicAlterEgoObject : MonoBehaviour
{
    Enemy enemy;
    public MimicAlterEgo myBody;
    public float dieGiveHeal = 1f;
        
    private void Awake()
    {
        enemy = GetComponent<Enemy>();
    }

    private void OnEnable()
    {
        StartCoroutine(OnEnableNextFrame());
    }

    IEnumerator OnEnableNextFrame()
    {
        // OnEnable runs inside Instantiate, before MimicAlterEgo sets myBody and dieGiveHeal.
        yield return null;
        yield return null;

        if (enemy)
        {
            enemy.anim.Play("close", 0, 1f);
            Debug.Log("분신 애니메이션 콜");
        }
        enemy.dieAction = DieAfterBodyHeal;
    }

    private void OnDisable() 
    {
        if(myBody != null && myBody.alterEgoList.Contains(gameObject))
            myBody.alterEgoList.Remove(gameObject);
    }

    /// <summary>
    /// Adds dieGiveHeal to the real mimic's health and shows a heal burst above it.
    /// </summary>
    void DieAfterBodyHeal()
    {
        if(myBody != null)
        {
            myBody.enemyMimic.enemy.enemyHealth.GiveHeal(dieGiveHeal);
            ParticleManager.Instance.ParticleBurst("EnemyHeal", 10, myBody.transform.position + new Vector3(0f, 0.4f, 0f), Quaternion.identity);
        }
    }
}
