// A background strip of the play area that scrolls while the party marches (one of GameManager.stageLoops); needs nothing: it loops its own local y over loopHeight.
using UnityEngine;

public class StageLoop : MonoBehaviour
{
    public float speed = 3f;        // world units a second
    public float loopHeight = 10f;  // the length after which the strip repeats

    bool isMove;
    float startY;

    void Awake()
    {
        startY = transform.localPosition.y;
    }

    public void MoveStart()
    {
        isMove = true;
    }

    public void MoveStop()
    {
        isMove = false;
    }

    void Update()
    {
        if (!isMove) return;

        Vector3 pos = transform.localPosition;
        pos.y -= speed * Time.deltaTime;
        if (pos.y <= startY - loopHeight)
            pos.y += loopHeight;
        transform.localPosition = pos;
    }
}
