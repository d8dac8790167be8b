/*
 * A summoned gold goblin that counts down collisions. On the last one it scatters coins and
 * deactivates itself.
 */
using UnityEngine;
using DG.Tweening;

public class GoldGoblinObject : MonoBehaviour
{
    [HideInInspector]
    public GoblinGold goblinGold;

    /// <summary>
    /// GoblinGold overwrites this with its own count on every summon, so 50 applies only to goblins
    /// placed some other way.
    /// </summary>
    public int collisionCount = 50;
    public int coinCount = 10;


    void OnCollisionEnter2D(Collision2D col)
    {
        collisionCount--;
        if (collisionCount <= 0)
        {
            BreakGoldGoblin();      
            gameObject.SetActive(false);
        }
    }

    void BreakGoldGoblin()
    {
        if (goblinGold != null)
        {
            goblinGold.RemoveGoldGoblin(gameObject);
            Vector3 coinTempPos = transform.position + new Vector3(0f, 0.4f, 0f);
            for (int i = 0; i < coinCount; i++)
            {
                GameObject coin;
                if (ObjectPoolManager.TryGetNextObject("Coin", coinTempPos, Quaternion.identity, out coin))
                {
                    ShootObject so = coin.GetComponent<ShootObject>();
                    so.Shoot(new Vector3(UnityEngine.Random.Range(-0.6f, 0.6f), UnityEngine.Random.Range(0.6f, 1f), 0f).normalized,
                        UnityEngine.Random.Range(4f, 5f), 0.7f);
                    GameManager.Instance.AddCoinObject(so);
                }
            }

            // Cleared so that a second break before the next summon cannot remove the goblin from
            // the list or drop coins again.
            goblinGold = null;
        }
    }
}
