// A thrown coin (the "Coin" pool's prefab, tag "Coin") or a mimic's junk (MimicJunkSpawner.junkSrc, tag "EnemyAttack"); needs a trigger Collider2D and a kinematic Rigidbody2D; the hero bar's BrickBarCollision takes its effect.
using DG.Tweening;
using UnityEngine;

public class ShootObject : MonoBehaviour
{
    public float gravity = 5f;          // fall acceleration once the throw is over
    public float moveToPlayerTime = 0.5f;

    Vector3 velocity;
    float shootTime;
    bool isMoveToPlayer;

    // Flies along dir at speed for time, then falls.
    public void Shoot(Vector3 dir, float speed, float time)
    {
        transform.DOKill();
        isMoveToPlayer = false;
        velocity = dir * speed;
        shootTime = time;
    }

    // Flies to the hero bar, which collects it.
    public void MoveToPlayer()
    {
        isMoveToPlayer = true;
        transform.DOMove(GameManager.Instance.characterBarGroup.transform.position, moveToPlayerTime);
    }

    void Update()
    {
        if (isMoveToPlayer) return;

        if (shootTime > 0f)
        {
            shootTime -= Time.deltaTime;
            if (shootTime <= 0f)
                velocity = Vector3.zero;
        }
        else
        {
            velocity.y -= gravity * Time.deltaTime;
        }
        transform.position += velocity * Time.deltaTime;

        if (Camera.main.WorldToViewportPoint(transform.position).y < -0.1f)
            Vanish();
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.GetComponent<BrickBarCollision>() != null)
            Vanish();
    }

    void Vanish()
    {
        transform.DOKill();
        gameObject.SetActive(false);
    }
}
