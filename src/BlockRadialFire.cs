/*
 * On disable, fires a fan of fireCount pooled shots from a point offset above the block, each
 * registered with the game manager and launched along its own angle.
 */
using UnityEngine;

public class BlockRadialFire : Block
{

    public int fireCount = 3;
    public float intervalAngle = 15f;
    public Vector3 spawnLocalPos = new Vector3(0f, 0.4f, 0f);

    [Range(0, 360)]
    public float startAngle = 255;

    void Fire()
    {
        GameObject newObj;

        Vector3 spawnPos = this.transform.position + spawnLocalPos;

        // With the defaults, the angles are 255, 270 and 285 degrees, a downward fan centred on
        // 270, which is straight down.
        for (int i = 0; i < fireCount; i++)
        {
            // 각도를 개별적으로 계산
            float angle = startAngle + intervalAngle * i;
            float radians = angle * Mathf.Deg2Rad;

            Vector3 shootDir = new Vector3(Mathf.Cos(radians), Mathf.Sin(radians), 0);
            // The spawn rotation is the travel angle plus 90; for 270, straight down, it comes to
            // 360, the same as 0.
            float rotZ = angle + 90;

            if (ObjectPoolManager.TryGetNextObject(
                    "BlockRadialFireObj",
                    spawnPos,
                    Quaternion.Euler(0, 0, rotZ),
                    out newObj))
            {
                
                GameManager.Instance.AddShootMonsterTooSaChe(newObj);

                EnemyBall enemyBall = newObj.GetComponent<EnemyBall>();
                if (enemyBall != null)
                {
                    enemyBall.Fire(shootDir, true);
                }
            }
        }
    }

    public override void CollisionParticle()
    {
    }

    public override void DisableAction()
    {
        Fire();
    }
}
