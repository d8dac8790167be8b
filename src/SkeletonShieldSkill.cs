/*
 * Shield that absorbs collisions for a skeleton. Each 2D collision uses up one count, shakes the
 * owner's model and plays one of six hit sounds at random. When the count reaches zero, it ends
 * the owner's skill cooldown, clears the enemy's hit handler and destroys itself. SkeletonShield
 * sets enemyType and the count right after spawning it.
 */
#region

using DG.Tweening;
using UnityEngine;

#endregion

public class SkeletonShieldSkill : MonoBehaviour
{
    [HideInInspector] public EnemyType enemyType;

    [HideInInspector] public Transform transform; // Local Transform

    public int touchCollisionCount = 3;

    private void Awake()
    {
        transform = GetComponent<Transform>();
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        touchCollisionCount--;

        // The shake moves the model, so the completion callback puts its local position back to
        // zero.
        enemyType.enemy.modelTrans.DOShakePosition(0.2f, 0.15f, 30)
            .OnComplete(() =>
            {
                enemyType.enemy.modelTrans.localPosition = Vector3.zero;
            });

        // The integer overload of Random.Range excludes 6, so the result is always one of the
        // cases 0 to 5.
        switch (UnityEngine.Random.Range(0, 6))
        {
            case 0:
                AudioManager.Instance.PlaySFX("skull_shieldhit1");
                break;

            case 1:
                AudioManager.Instance.PlaySFX("skull_shieldhit2");
                break;

            case 2:
                AudioManager.Instance.PlaySFX("skull_shieldhit3");
                break;

            case 3:
                AudioManager.Instance.PlaySFX("skull_shieldhit4");
                break;

            case 4:
                AudioManager.Instance.PlaySFX("skull_shieldhit5");
                break;

            case 5:
                AudioManager.Instance.PlaySFX("skull_shieldhit6");
                break;
        }

        // Using <= 0 means a count set to zero or less breaks the shield on its first hit.
        if (touchCollisionCount <= 0)
        {
            if (enemyType)
            {
                enemyType.SkillOverReCoolTime();
                enemyType.enemy.hitBeforeAction = null;
            }

            Destroy(gameObject);
        }
    }

    public void DestroyThisObject()
    {
        Destroy(gameObject);
    }
}
