/*
 * Charge skill for the golem. It aims at characterBarGroup, and after a 1.4 s windup it attaches a
 * skillSrc hit object and runs straight until y <= -7 or death, pausing while stunned. It then
 * reappears above its start and drops back to the start height. After 0.7 s of idle it calls
 * SkillOverReCoolTime and turns hit reactions back on.
 */
using System.Collections;
using UnityEngine;

public class GolemCharge : EnemySkill
{
    EnemyGolem enemyGolem;
    Vector2 targetDir;

    public float speed = 5f;
    public GameObject skillSrc;

    Vector3 prevPosition = Vector3.zero;

    private void Awake()
    {
        enemyGolem = GetComponent<EnemyGolem>();
    }

    public override void Skill()
    {
        if (enemyGolem.enemy.isDie)
            return;

        enemyGolem.enemy.isReactionHit = false;

        enemyGolem.enemy.anim.Play("charge");

        // The Vector3 difference converts to a Vector2, so z is dropped and the charge stays in
        // the XY plane.
        Vector2 targetPos = GameManager.Instance.characterBarGroup.transform.position - transform.position;
        prevPosition = transform.position;

        targetDir = targetPos.normalized;

        StartCoroutine(MoveToPlayer());
        Debug.Log(enemyGolem.enemy.isReactionHit);
    }

    IEnumerator MoveToPlayer()
    {
        yield return new WaitForSeconds(1.4f);

        GameObject newObj = null;

        if (skillSrc)
        {
            // The hit object is parented to the golem so it moves along with the charge.
            newObj = Instantiate(skillSrc, transform);

            if (newObj)
            {
                EnemyCharge charge = newObj.GetComponent<EnemyCharge>();
                // Radius and Reset are set to 0.5 before the run begins. The code assumes that
                // skillSrc carries an EnemyCharge.
                charge.radius = 0.5f;
                charge.Reset(0.5f);
            }
        }

        AudioManager.Instance.PlaySFX("golem_charge");

        while (true)
        {
            // A stun freezes the run frame by frame with no timeout. Movement resumes in the same
            // direction once the stun ends.
            if (enemyGolem.enemy.isStun)
            {
                yield return null;
                continue;
            }

            if (enemyGolem.enemy.isDie)
                break;

            transform.Translate(targetDir * speed * Time.deltaTime, Space.World);

            // The charge ends only when the golem's y falls to -7 or below.
            if (transform.position.y <= -7f)
                break;

            yield return null;
        }

        // The golem comes back from above at its start x and z. For example, a start of (1, 2, 0)
        // puts it at (1, 5, 0), and it then falls at speed until y <= 2.
        Vector3 newPos = prevPosition;
        newPos.y = 5f;

        transform.position = newPos;

        while (true)
        {
            if (enemyGolem.enemy.isDie)
                break;

            transform.Translate(Vector3.down * speed * Time.deltaTime, Space.World);

            // The fall stops on the first frame at or below the start height, so the final y can
            // sit slightly under it.
            if (transform.position.y <= prevPosition.y)
                break;

            yield return null;
        }

        enemyGolem.enemy.anim.CrossFade("idle", 0.2f);

        yield return new WaitForSeconds(0.7f);

        enemyGolem.SkillOverReCoolTime();
        enemyGolem.enemy.isReactionHit = true;

        // The hit object is removed only after the cooldown call and the isReactionHit reset.
        if (newObj != null)
            Destroy(newObj);
    }
}
