/*
 * Spinning shield disc. FixedUpdate turns it about z by rotPerSec degrees each second. After
 * Start, one pooled "GDO" block comes out per interval until objectCount attempts are made, and
 * each block is parented and tweened from the centre out to radius 1.5. Blocks are tracked in
 * gdoList, and CheckAllBreak destroys the disc once that list is empty.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GolemDefenceSkill : MonoBehaviour
{
    List<GameObject> gdoList;
    /// <summary>
    /// Hides Component.transform with a field, which Awake fills once.
    /// </summary>
    new public Transform transform;

    public float rotPerSec = 120f; // 초당 회전 각도
    public int objectCount = 5;

    private void Awake()
    {
        transform = GetComponent<Transform>();
        gdoList = new List<GameObject>();
    }

    private void Start()
    {
        SpawnBlockObject();
    }

    public void SpawnBlockObject()
    {
        StartCoroutine(SpawnStartCoroutine());
    }

    IEnumerator SpawnStartCoroutine()
    {
        // The interval is the time the disc takes to turn 360/objectCount degrees. For example,
        // 360 / 120 / 7 ≈ 0.43 s, and with the defaults of 120 and 5 it is 0.6 s.
        float spawnIntervalTime = 360f / rotPerSec / objectCount; // 한바퀴 360도 도는 동안 얼만큼 간격으로 만들면 되는지 계산

        // Starting the timer at a full interval makes the first block spawn on the first frame.
        float totalTime = spawnIntervalTime;

        int spawnCount = 0;

        while (true)
        {
            totalTime += Time.deltaTime;

            if (totalTime >= spawnIntervalTime)
            {
                // Subtracting the interval, rather than resetting to zero, carries leftover time
                // forward so spacing doesn't drift with frame rate.
                totalTime -= spawnIntervalTime;

                GameObject newObj = null;

                if (ObjectPoolManager.TryGetNextObject("GDO", transform.position, Quaternion.identity, out newObj))
                {
                    Transform newObjTrans = newObj.transform;
                    newObjTrans.SetParent(transform, true);

                    // The block's local target lies at an angle equal to the disc's current z
                    // rotation, at radius 1.5.
                    float ang = transform.rotation.eulerAngles.z * Mathf.Deg2Rad;
                    Vector2 targetPos = new Vector2(Mathf.Cos(ang), Mathf.Sin(ang));

                    newObjTrans.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                    newObjTrans.DOScale(1f, 0.3f);
                    newObjTrans.DOLocalMove(targetPos * 1.5f, 0.3f);

                    gdoList.Add(newObj);
                }

                // A failed pool fetch still counts as an attempt, so fewer than objectCount blocks
                // can appear.
                spawnCount++;

                if (spawnCount >= objectCount)
                    break;
            }

            yield return null;
        }
    }

    IEnumerator CheckAllBreak()
    {
        WaitForSeconds wait = new WaitForSeconds(0.2f);

        while (true)
        {
            // The list is checked every 0.2 s, and the disc destroys itself only when the list is
            // empty.
            if (gdoList != null && gdoList.Count <= 0)
                break;

            yield return wait;
        }

        Destroy(gameObject);
    }

    private void FixedUpdate()
    {
        // Rotation steps with the physics tick, independent of frame rate.
        transform.Rotate(0f, 0f, rotPerSec * Time.fixedDeltaTime);
    }
}
