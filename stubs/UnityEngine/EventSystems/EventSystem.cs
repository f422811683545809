// Stand-in for UnityEngine.EventSystems: UIBehaviour, EventSystem, the pointer event data, the handler
// interfaces the code implements, and ExecuteEvents, which sends an event to the handlers on an object.
// There is no input module: code or tests send events with ExecuteEvents.Execute.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    // The base of the UI components; the MonoBehaviour life cycle applies to it as to any script.
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> _systems = new List<EventSystem>();

        // The most recently enabled event system, as in Unity.
        public static EventSystem current => _systems.Count > 0 ? _systems[_systems.Count - 1] : null;

        void OnEnable() { _systems.Remove(this); _systems.Add(this); }
        void OnDisable() => _systems.Remove(this);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } =
            (h, e) => h.OnPointerClick((PointerEventData)e);

        // Calls the function on every handler of type T on the object that is active and enabled;
        // true when at least one handled it.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            var handlers = new List<T>();
            foreach (Component c in target.GetComponents<Component>())
                if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) handlers.Add(h);
            foreach (T h in handlers)
            {
                try { functor(h, eventData); }
                catch (System.Exception ex) { Debug.LogException(ex); }
            }
            return handlers.Count > 0;
        }
    }
}
