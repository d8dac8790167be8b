// The damage number prefab (GameManager.damageTextSrc, cloned at the hit); needs a Text on itself or a child.
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DamageText : MonoBehaviour
{
    public float riseHeight = 0.5f;
    public float duration = 0.7f;

    // Shows the damage as a whole number that rises and fades, then the object goes.
    public void SetDamage(float damage)
    {
        Text text = GetComponentInChildren<Text>();
        text.text = Mathf.RoundToInt(damage).ToString();

        Color clear = text.color;
        clear.a = 0f;
        transform.DOMoveY(riseHeight, duration).SetRelative();
        text.DOColor(clear, duration).OnComplete(() => Destroy(gameObject));
    }
}
