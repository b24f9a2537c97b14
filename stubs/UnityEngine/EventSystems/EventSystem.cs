// Stand-in for Unity's EventSystem, event data and ExecuteEvents: no raycasting (RaycastAll finds nothing), Execute calls the handlers on the target's components.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        /// <summary>
        /// The event system is dropped here; Unity's BaseEventData keeps it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> enabledSystems = new List<EventSystem>();
        static EventSystem assigned;

        // The one set last, else the first enabled one, as in Unity.
        public static EventSystem current
        {
            get
            {
                if (assigned != null) return assigned;
                return enabledSystems.Count > 0 ? enabledSystems[0] : null;
            }
            set { assigned = value; }
        }

        void OnEnable() { if (!enabledSystems.Contains(this)) enabledSystems.Add(this); }

        void OnDisable()
        {
            enabledSystems.Remove(this);
            if (assigned == (object)this) assigned = null;
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { raycastResults.Clear(); }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        /// <summary>
        /// Data that is not a PointerEventData reaches the handlers as null here; Unity throws an
        /// ArgumentException for it.
        /// </summary>
        static readonly EventFunction<IPointerDownHandler> s_PointerDownHandler = (h, d) => h.OnPointerDown(d as PointerEventData);
        static readonly EventFunction<IPointerUpHandler> s_PointerUpHandler = (h, d) => h.OnPointerUp(d as PointerEventData);
        static readonly EventFunction<IPointerClickHandler> s_PointerClickHandler = (h, d) => h.OnPointerClick(d as PointerEventData);
        static readonly EventFunction<IDragHandler> s_DragHandler = (h, d) => h.OnDrag(d as PointerEventData);

        public static EventFunction<IPointerDownHandler> pointerDownHandler { get { return s_PointerDownHandler; } }
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get { return s_PointerUpHandler; } }
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return s_PointerClickHandler; } }
        public static EventFunction<IDragHandler> dragHandler { get { return s_DragHandler; } }

        // Calls the handler on each component of an active target that implements T (behaviours only when enabled); true if any did.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            List<T> handlers = new List<T>();
            foreach (Component c in target.GetComponents<Component>())
            {
                if (!(c is T)) continue;
                Behaviour b = c as Behaviour;
                if (b != null && !b.enabled) continue;
                handlers.Add((T)(object)c);
            }
            // A throwing handler stops this loop and reaches the caller here; Unity logs each
            // handler's exception and calls the rest.
            foreach (T h in handlers) functor(h, eventData);
            return handlers.Count > 0;
        }
    }
}
