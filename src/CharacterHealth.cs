/*
 * Keeps a character's health between zero and a maximum and restores it to the maximum each time
 * the component is enabled. Each damage call shakes the sibling Character's sprite with DOTween,
 * shows the UI blood screen, subtracts the amount and calls Die once health reaches zero. Ratio
 * overloads scale the maximum and truncate to an int before delegating. Heal spreads its amount
 * over about 0.3 seconds of frames in a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using DG.Tweening;
[System.Serializable]
[RequireComponent(typeof(Character))]
public class CharacterHealth : MonoBehaviour
{

    private Character myCharacter;

    [SerializeField]
    private ObscuredFloat myHealth = 100.0f;
    [SerializeField]
    private ObscuredFloat myMaxHealth = 100.0f;

    void Awake()
    {
        myCharacter = GetComponent<Character>();
    }
    public float GetMyHealthRatio()
    {
        return Mathf.Clamp01(myHealth / myMaxHealth);
    }
    void OnEnable()
    {
        myHealth = myMaxHealth;
    }

    public void HurtDamage(int damage)
    {
        // When the shake finishes, the sprite is tweened back to local zero over 0.1 s, undoing
        // any offset the shake left.
        myCharacter.spriteRenderer.transform.DOShakePosition(0.4f, 0.1f, 30, 180, false, true).OnComplete(() =>
        {
            myCharacter.spriteRenderer.transform.DOLocalMove(Vector3.zero, 0.1f);
        });
        UIManager.Instance.BloodScreen();
        myHealth -= damage;
        if (myHealth <= 0.0f)
        {
            myHealth = 0.0f;
            myCharacter.Die();
        }
    }

    public void HurtDamage(float ratio)
    {
        // Example: a maximum of 100 and a ratio of 0.255 give 25.5, which is truncated to 25
        // damage.
        float damage = myMaxHealth * ratio;
        HurtDamage((int)damage);
    }
    public void HurtDamage2(float damage)
    {
        myCharacter.spriteRenderer.transform.DOShakePosition(0.4f, 0.1f, 30, 180, false, true).OnComplete(() =>
        {
            myCharacter.spriteRenderer.transform.DOLocalMove(Vector3.zero, 0.1f);
        });
        UIManager.Instance.BloodScreen();
        myHealth -= damage;
        if (myHealth <= 0.0f)
        {
            myHealth = 0.0f;
            myCharacter.Die();
        }
    }
    public void Heal(int hp)
    {
        StartCoroutine(HealCorotuine(hp));
    }

    public void Heal(float ratio)
    {
        float heal = myMaxHealth * ratio;
        Heal((int)heal);
    }
    private IEnumerator HealCorotuine(float healAmount)
    {
        float totalTime = 0.0f;
        float intervalTime = 0.3f;
        float magnification = 1.0f / intervalTime;
        while (true)
        {
            totalTime += Time.deltaTime;
            // The rate is healAmount per 0.3 s. With 0.1 s frames and 100 heal, each frame adds
            // about 33.3, over roughly three frames, capped at the maximum.
            myHealth += magnification * Time.deltaTime * healAmount;
            myHealth = Mathf.Min(myHealth, myMaxHealth);
            if (totalTime >= intervalTime)
            {
                break;
            }
            yield return null;
        }
    }

    public void SetHp(float ratio)
    {
        // Unlike the damage paths, this neither clamps nor calls Die, so a ratio outside 0 to 1 is
        // stored as is.
        myHealth = myMaxHealth * ratio;
    }
}
