// The play area's touch panel (full-screen UI object "touchManager", UIManager.touchManager, below the launch panel); needs ballShootTouch (the TouchPanel object) and a Camera tagged "MainCamera".
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchManager : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    private static TouchManager sInstance;

    public static TouchManager Instance
    {
        get { return sInstance; }
        private set { }
    }

    public GameObject ballShootTouch;       // the launch panel, up while the player aims
    public float swipeSkillDistance = 200f; // screen pixels up that start skill mode

    int touchID = -99;
    Vector2 touchStartPos;
    bool isSkillMode;

    void Awake()
    {
        sInstance = this;
    }

    void Update()
    {
        if (!isSkillMode && IsSkillReady())
            UIManager.Instance.OnSwipeToUseSkill();
        else
            UIManager.Instance.OffSwipeToUseSkill();
    }

    bool IsSkillReady()
    {
        if (!GameManager.Instance.isNowPlaying)
            return false;
        foreach (Character cha in GameManager.Instance.characterBarGroup.characterList)
            if (cha.SkillCoolRatio() >= 1f)
                return true;
        return false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (isSkillMode)
        {
            TouchUp();
            return;
        }
        if (touchID != -99) return;

        touchID = eventData.pointerId;
        touchStartPos = eventData.position;
    }

    // Scroll: the hero bar follows the finger sideways; a swipe up with a charged skill starts skill mode.
    public void OnDrag(PointerEventData eventData)
    {
        if (touchID != eventData.pointerId) return;

        if (eventData.position.y - touchStartPos.y > swipeSkillDistance && IsSkillReady())
        {
            ScrollTouchReset();
            isSkillMode = true;
            UIManager.Instance.BlackScreenOn();
            return;
        }

        Camera cam = Camera.main;
        Vector3 move = cam.ScreenToWorldPoint(eventData.delta) - cam.ScreenToWorldPoint(Vector3.zero);
        GameManager.Instance.characterBarGroup.Move(new Vector3(move.x, 0f, 0f), Space.World);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (touchID == eventData.pointerId)
            ScrollTouchReset();
    }

    public void ScrollTouchReset()
    {
        touchID = -99;
        isSkillMode = false;
    }

    // Ends skill mode: normal speed again, and the skill reserved by a skill button fires.
    public void TouchUp()
    {
        isSkillMode = false;
        UIManager.Instance.BlackScreenOff();
        GameManager.Instance.ReserveSkillAction();
    }
}
