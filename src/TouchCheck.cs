/*
 * Sets isTouch while a pointer is pressed on this UI element and clears it on release, for other
 * code to poll.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchCheck : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    public bool isTouch;
    int touchID = -99;
    public void OnPointerDown(PointerEventData eventData)
    {
        if (touchID != -99)
        {
            return;
        }
        isTouch = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isTouch = false;
    }
}
