/*
 * Drops a shot straight down on a timer: first one second after enabling, then every
 * fireIntervalTime seconds. FireReady clears isFire, Update sees that and rearms the timer, and a
 * coroutine plays the fire animation and takes a pooled shot 0.3 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlockLauncher : Block
{
    private Animator anim;      // 발사 애니메이션
    private bool isFire;        // 발사 여부
    public float fireIntervalTime = 2f;

    public override void Awake()
    {
        anim = GetComponentInChildren<Animator>();
    }

    public override void OnEnable()
    {
        base.OnEnable();

        // Held true until the first FireReady, so nothing fires at the moment of enabling.
        isFire = true;

        Invoke("FireReady", 1f);
    }

    void Update()
    {
        if(isFire == false)
        {
            isFire = true;

            // Cancelling first leaves only one pending FireReady at a time.
            if(IsInvoking("FireReady"))
            {
                CancelInvoke("FireReady");
            }

            Invoke("FireReady", fireIntervalTime);

            StartCoroutine(FireCoroutine());
        }
    }

    IEnumerator FireCoroutine()
    { 
        if(anim)
        {
            anim.Play("Fire");
        }

        yield return new WaitForSeconds(0.3f);


        GameObject newObj;
        if (ObjectPoolManager.TryGetNextObject("BlockFireObj", this.transform.position + new Vector3(0, 0.1f), Quaternion.identity, out newObj))
        {
            newObj.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            EnemyBall enemyBall = newObj.GetComponent<EnemyBall>();
            if(enemyBall != null)
            {
                enemyBall.Fire(Vector3.down, false);
            }
        }
    }

    public override void CollisionParticle()
    {
    }


    void FireReady()
    {
        isFire = false;
    }
}
