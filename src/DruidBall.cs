using System.Collections;
using UnityEngine;

// The druid's vine ball: the monster it hits moves at half speed for two seconds.
public class DruidBall : Ball
{
    public override void OnCollisionEnter2D(Collision2D col)
    {
        base.OnCollisionEnter2D(col);

        if (col.gameObject.CompareTag("Enemy"))
        {
            Enemy enemy = col.gameObject.GetComponentInParent<Enemy>();
            if (enemy != null)
            {
                enemy.SetSlowRatio(0.5f);
                enemy.StartCoroutine(SlowOff(enemy));
            }
        }
    }

    IEnumerator SlowOff(Enemy enemy)
    {
        yield return new WaitForSeconds(2f);
        enemy.SetSlowRatio(1f);
    }
}
