// Stand-in for the Unity engine, written from this project's calls: pointer events (PointerEventData,
// handler interfaces, ExecuteEvents) and the raycasters placed on the camera.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class EventSystem : Behaviour
    {
    }

    public abstract class BaseRaycaster : Behaviour { }
    public class PhysicsRaycaster : BaseRaycaster { }
    public class Physics2DRaycaster : PhysicsRaycaster { }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is ignored, unlike Unity's BaseEventData, which keeps it to
        /// reach the current input module and the selected object.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public Vector3 worldPosition;
        public float distance;
        public Vector2 screenPosition;
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 delta { get; set; }
        public bool dragging { get; set; }
        public GameObject pointerDrag { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject rawPointerPress { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick((PointerEventData)d);
        public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, d) => h.OnBeginDrag((PointerEventData)d);
        public static EventFunction<IDragHandler> dragHandler { get; } = (h, d) => h.OnDrag((PointerEventData)d);
        public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, d) => h.OnEndDrag((PointerEventData)d);

        static List<T> Handlers<T>(GameObject target) where T : IEventSystemHandler
        {
            var l = new List<T>();
            if (target == null || !target.activeInHierarchy) return l;
            foreach (Component c in target.components.ToArray())
                if (!c.destroyed && c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) l.Add(h);
            return l;
        }

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            List<T> handlers = Handlers<T>(target);
            foreach (T h in handlers)
            {
                try { functor(h, eventData); }
                catch (System.Exception e) { Debug.LogException(e); }
            }
            return handlers.Count > 0;
        }

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler => Handlers<T>(go).Count > 0;

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            if (root == null) return null;
            for (Transform t = root.transform; t != null; t = t.parent)
                if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
            return null;
        }
    }
}
