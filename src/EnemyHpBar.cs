/*
 * Drives an enemy health bar: enabling it restores a full fill and unit scale, SetHp writes a
 * health ratio into the image fill, and SetSize resizes three rects by a factor.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyHpBar : MonoBehaviour
{
    [SerializeField]
    RectTransform hpBottom;

    [SerializeField]
    RectTransform hpBarBottom;

    [SerializeField]
    RectTransform hpBarTop;

    [SerializeField]
    Image hpBarImage;

    private void OnEnable()
    {
        if (hpBarImage)
        {
            hpBarImage.fillAmount = 1f;
        }

        transform.localScale = Vector3.one;
    }

    public void SetHp(float ratio)
    {
        if (hpBarImage)
        {
            hpBarImage.fillAmount = ratio;
        }
    }

    public void SetPosition(Vector3 localPos)
    {
        transform.localPosition = localPos;
    }

    public void SetSize(float ratio)
    {
        Vector2 size;

        size = hpBottom.sizeDelta;
        // Multiplies the current size, so calls compound (calling with 2 twice gives 4x), and
        // OnEnable does not reset these sizes.
        size *= ratio;
        hpBottom.sizeDelta = size;

        size = hpBarBottom.sizeDelta;
        size *= ratio;
        hpBarBottom.sizeDelta = size;

        size = hpBarTop.sizeDelta;
        size *= ratio;
        hpBarTop.sizeDelta = size;
    }
}
