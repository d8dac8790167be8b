// Engine stand-in (written for this project): the pointer events and handler interfaces of UnityEngine.EventSystems.
// The command reader raises them on the object a player touches; an event goes to the first object, from the touched
// one up through its parents, that handles it.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public GameObject pointerPress { get; set; }
        public bool dragging { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get { return FindObjectOfType<EventSystem>(); } }
    }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public static class ExecuteEvents
    {
        // Sends the event to every handler on the first object of the chain (the object, then its parents) that has one.
        public static GameObject ExecuteHierarchy<T>(GameObject root, Action<T> call) where T : IEventSystemHandler
        {
            for (Transform t = root.transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                List<T> handlers = new List<T>();
                foreach (Component c in t.gameObject.GetComponents<Component>())
                    if (c is T && (!(c is Behaviour) || ((Behaviour)c).isActiveAndEnabled)) handlers.Add((T)(object)c);
                if (handlers.Count == 0) continue;
                foreach (T h in handlers)
                {
                    try { call(h); }
                    catch (Exception e) { Debug.LogException(e); }
                }
                return t.gameObject;
            }
            return null;
        }
    }
}
