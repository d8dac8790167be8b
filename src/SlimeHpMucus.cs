/*
 * Healing blob. A physics impulse throws it, and when the jump time runs out it lands with a
 * squash. It then stops, turns off gravity, enables its collider, homes in on a target at constant
 * speed and pulses its scale. Touching anything tagged Enemy heals that enemy's EnemyHealth by
 * one, bursts a heal particle and deactivates the blob. Homing starts only if SetTargetTrans
 * supplied a target. Pressing N pushes it right and down.
 */
#region

using System.Collections;
using DG.Tweening;
using UnityEngine;

#endregion

[RequireComponent(typeof(Rigidbody2D))]
public class SlimeHpMucus : MonoBehaviour
{
    [HideInInspector] public Rigidbody2D rigidbody2D;
    [HideInInspector] public Transform transform; // Local Transform
    [HideInInspector] public SpriteRenderer spriteRenderer;
    public Transform modelTrans;

    private Transform targetTrans;

    private CircleCollider2D circleCollider2D;

    [SerializeField] private float speedPerSec = 0.25f;

    private void Awake()
    {
        rigidbody2D = GetComponent<Rigidbody2D>();
        transform = GetComponent<Transform>();
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        circleCollider2D = GetComponent<CircleCollider2D>();
    }

    private void OnEnable()
    {
        // Each enable resets the blob to its thrown state, with the collider off and normal
        // gravity.
        circleCollider2D.enabled = false;
        rigidbody2D.gravityScale = 1;
    }

    private IEnumerator MoveCoroutine()
    {
        yield return new WaitForSeconds(0.2f);
        WaitForFixedUpdate wait = new WaitForFixedUpdate();

        while (true)
        {
            // targetTrans is read on each physics step; MoveStart only starts this coroutine when
            // a target is set.
            Vector3 dir = targetTrans.position - transform.position;
            dir.Normalize();

            // Speed does not depend on distance: 0.25 means a quarter unit per second.
            rigidbody2D.velocity = dir * speedPerSec;
            yield return wait;
        }
    }

    private IEnumerator GGulRungCoroutine()
    {
        float delay = 0.5f;
        // Each loop waits 1 s, matching the two 0.5 s tweens: squash wide, then stretch tall.
        WaitForSeconds wait = new WaitForSeconds(delay * 2);

        while (true)
        {
            if (spriteRenderer)
            {
                modelTrans.DOScale(new Vector3(1.3f, 0.7f, 1f), delay).OnComplete(() =>
                {
                    modelTrans.DOScale(new Vector3(0.7f, 1.3f, 1f), delay);
                });
            }

            yield return wait;
        }
    }

    public void SetTargetTrans(Transform target)
    {
        targetTrans = target;
    }

    public void PushJumping(Vector3 dir, float force, float jumpDuration)
    {
        // Force is multiplied by 10. For example, the N key's force of 20 gives an impulse of 200
        // along the normalized direction.
        rigidbody2D.AddForce(dir * force * 10f, ForceMode2D.Impulse);

        // A new push cancels any pending landing, so the jump duration counts from this call.
        if (IsInvoking("StopJumping"))
        {
            CancelInvoke("StopJumping");
        }

        Invoke("StopJumping", jumpDuration);
    }

    private void StopJumping()
    {
        modelTrans.DOScale(new Vector3(1.2f, 0.7f, 1f), 0.2f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            modelTrans.DOScale(1.0f, 0.2f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                MoveStart();
            });
        });

        // With velocity and gravity at zero, the blob stays put until MoveCoroutine runs. That is
        // after the two 0.2 s squash tweens and the coroutine's own 0.2 s delay.
        circleCollider2D.enabled = true;
        rigidbody2D.velocity = Vector3.zero;
        rigidbody2D.gravityScale = 0;
    }

    private void MoveStart()
    {
        // Unity cannot start coroutines on an inactive GameObject, so an inactive blob skips
        // homing.
        if (gameObject.activeSelf && targetTrans != null)
        {
            StartCoroutine(MoveCoroutine());
            StartCoroutine(GGulRungCoroutine());
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.N))
        {
            Vector3 dir = new Vector3(1, -0.4f, 0);
            dir.Normalize();
            PushJumping(dir, 20, 1.2f);
        }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.CompareTag("Enemy"))
        {
            EnemyHealth enemyHealth = col.gameObject.GetComponentInParent<EnemyHealth>();

            if (enemyHealth != null)
            {
                // The blob deactivates even when no EnemyHealth is found in the hit object's
                // parents.
                enemyHealth.GiveHeal(1);
            }

            // The collision path uses the first contact point; the trigger path below uses the
            // blob's own position instead.
            ParticleManager.Instance.ParticleBurst("EnemyHeal", 10, col.contacts[0].point, Quaternion.identity);
            gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.CompareTag("Enemy"))
        {
            EnemyHealth enemyHealth = col.gameObject.GetComponentInParent<EnemyHealth>();

            if (enemyHealth != null)
            {
                enemyHealth.GiveHeal(1);
            }

            ParticleManager.Instance.ParticleBurst("EnemyHeal", 10, transform.position, Quaternion.identity);
            gameObject.SetActive(false);
        }
    }
}
