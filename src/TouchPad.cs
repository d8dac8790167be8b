// The launch panel's pad: a child of the TouchPanel object (TouchManager.ballShootTouch) and GameManager.touchPad; needs a Camera tagged "MainCamera".
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchPad : MonoBehaviour
{
    public Vector3 ControlVector;   // world units from the touch start to the finger; zero while untouched

    Vector3 startPos;

    public void OnPointerDown(PointerEventData eventData)
    {
        startPos = Camera.main.ScreenToWorldPoint(eventData.position);
        ControlVector = Vector3.zero;
        GameManager.Instance.startBall.ReadyShoot();
    }

    public void OnDrag(PointerEventData eventData)
    {
        ControlVector = Camera.main.ScreenToWorldPoint(eventData.position) - startPos;
        ControlVector.z = 0f;
    }

    // Release launches along the aim line (against the pull); a touch without a drag just starts.
    public void OnPointerUp(PointerEventData eventData)
    {
        Vector3 dir = -ControlVector;
        ControlVector = Vector3.zero;
        GameManager.Instance.LineRendererReset();
        TouchManager.Instance.ballShootTouch.SetActive(false);

        if (dir == Vector3.zero)
            GameManager.Instance.StartGame();
        else
            GameManager.Instance.BallShoot(dir);
    }
}
