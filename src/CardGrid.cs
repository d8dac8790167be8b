/*
 * Caches this object's Transform and RectTransform on Awake and fills cardList with its
 * RectTransform children, in child-index order.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class CardGrid : MonoBehaviour
{
    public List<RectTransform> cardList;

    RectTransform rectTransform;

    /// <summary>
    /// Hides the inherited transform property with a field that Awake fills with the cached
    /// Transform.
    /// </summary>
    [HideInInspector] public new Transform transform;
	
	// Awakeの動作
	private void Awake()
	{
        this.transform = GetComponent<Transform>();
        rectTransform = this.transform as RectTransform;
        if (cardList == null)
        {
            cardList = new List<RectTransform>();
        }
        for (int i = 0; i < this.transform.childCount; i++)
        {
            // Children are appended after any entries already set in the inspector; a child
            // without a RectTransform is added as null.
            cardList.Add(this.transform.GetChild(i) as RectTransform);
        }
    }
}
