/*
 * Tracks an enemy's hit points and turns hits into damage numbers, an HP bar update, and a call to
 * Enemy.Hurt or Enemy.Die. Awake builds the bar from a Resources prefab, and OnEnable refills HP
 * and shows the bar again. Percent and damage-over-time hits are converted to flat damage and go
 * through GiveDamage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyHealth : MonoBehaviour {
    [SerializeField] private float hpNow;
    [SerializeField] private float hpMax;
    [SerializeField] private Enemy enemy;

    [SerializeField] private EnemyHpBar myEHP;
    private Transform tempEHPParent;
    [SerializeField] private Vector3 localPosCanvas = Vector3.zero;

    [Range(0, 1f)]
    [SerializeField] float hpbarScale = 1f;

    public GameObject hpBarCanvasSrc;

    void Awake() {
        if (enemy == null) {
            enemy = GetComponent<Enemy>();
        }
        // The prefab is loaded on every Awake, which replaces any value set in the inspector. A
        // bar is created only if none is assigned.
        hpBarCanvasSrc = Resources.Load<GameObject>("Prefabs/HpBarCanvas");
        if (hpBarCanvasSrc != null) {
            if (myEHP == null) {
                GameObject newObj = Instantiate(hpBarCanvasSrc, this.transform);
                myEHP = newObj.GetComponent<EnemyHpBar>();
                if (myEHP != null) {
                    myEHP.transform.localScale = new Vector3(hpbarScale, hpbarScale, hpbarScale);
                    myEHP.SetPosition(localPosCanvas);
                    myEHP.SetHp(1f);
                }
            }
        }
    }

    private void OnEnable() {
        // Refills to hpMax and shows the bar again, which DieSetting had hidden.
        hpNow = hpMax;
        if (myEHP != null) {
            myEHP.gameObject.SetActive(true);
        }
    }

    IEnumerator EnableNextFrame() {
        yield return null;
        GameObject poolObj;
        if (ObjectPoolManager.TryGetNextObject("HpBarCanvas", Vector3.zero, Quaternion.identity, out poolObj)) {
            Transform t = poolObj.transform;
            // Stores the pooled bar's previous parent before taking it over.
            tempEHPParent = t.parent;
            t.SetParent(this.transform);
            t.localScale = new Vector3(hpbarScale, hpbarScale, hpbarScale);
            myEHP = poolObj.GetComponent<EnemyHpBar>();
            if (myEHP != null) {
                myEHP.SetPosition(localPosCanvas);
                myEHP.SetHp(1f);
            }
        }
    }

    public void SetMaxHp(float hp) {
        hpMax = hp;
        // Setting a new maximum also refills current HP to it.
        hpNow = hpMax;
    }

    public void DieSetting() {
        if (myEHP != null) {
            myEHP.gameObject.SetActive(false);
        }
    }

    public void GiveHeal(float heal = 1f) {
        // Capped at hpMax. For example, 90 of 100 healed by 20 gives 100, and the bar shows 1.
        hpNow = Mathf.Min(hpNow + heal, hpMax);
        float hpPercent = Mathf.Clamp01(hpNow / hpMax);
        if (myEHP) {
            myEHP.SetHp(hpPercent);
        }
    }

    public void GivePercentDamage(float percent) {
        // Percent is a fraction: hpMax 200 with 0.1 gives 20 damage.
        float damage = hpMax * percent;
        GiveDamage(damage);
    }

    public void GiveDamage(float damage = 1f) {
        // HP floors at 0, but the damage text below shows the full requested amount.
        hpNow = Mathf.Max(hpNow - damage, 0);
        float hpPercent = Mathf.Clamp01(hpNow / hpMax);

        // Offsets the text by up to 0.5 sideways and by 0 to 1 upward, so numbers from repeated
        // hits do not stack on one spot.
        Vector3 rPos = new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(0f, 1f), 0f);
        GameManager.Instance.GenerateDamageText(damage, transform.position + rPos, Quaternion.identity);
        
        if (myEHP != null) {
            myEHP.SetHp(hpPercent);
        }

        // A hit that arrives when hpNow is already 0 also takes this branch.
        if (hpNow <= 0) {
            enemy.Die();
        } else {
            enemy.Hurt();
        }
    }

    public void GiveDotDamage(float damage, float time, float intervalTime) {
        StartCoroutine(DotDamageCoroutine(damage, time, intervalTime));
    }

    IEnumerator DotDamageCoroutine(float damage, float time, float intervalTime) {
        float dotDamage = damage;
        float totalTime = 0f;
        float durationTime = time;

        float damageInterval = intervalTime;
        float intervalTotal = 0f;

        // The first tick lands right away. After that, a tick comes each time the accumulated time
        // passes the interval.
        GivePercentDamage(dotDamage);
        while (true) {
            totalTime += Time.deltaTime;
            intervalTotal += Time.deltaTime;

            if (intervalTotal > damageInterval) {
                // Subtracting the interval, rather than resetting to 0, keeps the leftover time so
                // ticks do not drift. For example, damage 0.05, time 3 and interval 1 give about
                // four ticks of 5% each.
                intervalTotal -= damageInterval;
                GivePercentDamage(dotDamage);
            }
            if (totalTime >= durationTime) {
                break;
            }
            yield return null;
        }
    }

    private void OnDrawGizmosSelected() {
        Gizmos.color = Color.red;
        // Draws the bar's anchor point in the scene view.
        Gizmos.DrawWireSphere(this.transform.position + localPosCanvas, 0.1f);
    }
}
