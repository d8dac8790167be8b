/*
 * On disable, takes goldCount coins from the pool, launches each upward with a random sideways
 * tilt and registers it; the coin sound plays once even if the pool gave none.
 */
using UnityEngine;

public class BlockGold : Block
{ 
    public int goldCount = 3;

    public override void DisableAction()
    {
        for (int i = 0; i < goldCount; i++)
        {
            GameObject newObj;
            if (ObjectPoolManager.TryGetNextObject("Coin", this.transform.position, Quaternion.identity, out newObj))
            {
                ShootObject shootObj = newObj.GetComponent<ShootObject>();

                if (shootObj != null)
                {
                    // Sideways X within ±0.3 against Y of 1 keeps each coin within about 17
                    // degrees of vertical after normalizing.
                    Vector3 direction = new Vector3(Random.Range(-0.3f, 0.3f), 1f, 0);

                    shootObj.Shoot(direction.normalized, 5f, 0.7f);
                }

                GameManager.Instance.AddCoinObject(shootObj);
            }
        }

        AudioManager.Instance.PlaySFX("get_coin");
    }

    public override void CollisionParticle()
    {

    }
}
