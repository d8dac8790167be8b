/*
 * Turns a panel into a floating touch pad. The first pointer to press moves the pad to the touch
 * point and shows it. Only that pointer's drags and release reach the pad, and the release hides
 * it again.
 */
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchPanel : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    Canvas rootCanvas;
    public TouchPad touchPad;

    /// <summary>
    /// -99 means no pointer is tracked. Any other value is the id of the pointer that owns the pad.
    /// </summary>
    int         touchID         = -99;

    void Awake()
    {
        rootCanvas = GetComponentInParent<Canvas>();
        touchPad.gameObject.SetActive(false);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // A second finger pressing while one is already held is ignored.
        if (touchID != -99) return;

        touchID = eventData.pointerId;
        touchPad.gameObject.SetActive(true);

        Vector2 anchoredPos = Vector2.zero;
        // Overlay canvases need a null camera, and other render modes use the canvas camera. If
        // the conversion fails, the pad keeps its old position but still gets the press.
        bool success = RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, eventData.position,
            rootCanvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : rootCanvas.worldCamera, out anchoredPos
        );

        if (success)
            touchPad.transform.localPosition = anchoredPos;
        touchPad.OnPointerDown(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (touchID != eventData.pointerId) return;

        touchPad.OnPointerUp(eventData);

        Reset();
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (touchID != eventData.pointerId) return;

        touchPad.OnDrag(eventData);
    }

    /// <summary>
    /// Clearing the id lets the next press claim the pad.
    /// </summary>
    public void Reset()
    {
        touchID = -99;
        touchPad.gameObject.SetActive(false);
    }
}
