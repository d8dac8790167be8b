using UnityEngine;

// The thief's ball steals a coin from the monster at every hit.
public class ThiefBall : Ball
{
    public override void CollisionOnlyEnemy()
    {
        GameObject newObj;
        if (ObjectPoolManager.TryGetNextObject("Coin", transform.position, Quaternion.identity, out newObj))
        {
            ShootObject shootObj = newObj.GetComponent<ShootObject>();
            shootObj.Shoot(new Vector3(Random.Range(-0.3f, 0.3f), 1f, 0f).normalized, 5f, 0.7f);
            GameManager.Instance.AddCoinObject(shootObj);
            AudioManager.Instance.PlaySFX("get_coin");
        }
    }
}
