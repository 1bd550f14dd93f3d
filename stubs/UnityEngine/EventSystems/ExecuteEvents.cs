// Stand-in for the Unity engine (UnityEngine.EventSystems.ExecuteEvents), not the engine itself: sends a UI event to
// the active and enabled components of a GameObject that implement the event's handler interface.
namespace UnityEngine.EventSystems
{
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<ISelectHandler> selectHandler => (h, d) => h.OnSelect(d);
        public static EventFunction<IDeselectHandler> deselectHandler => (h, d) => h.OnDeselect(d);
        public static EventFunction<ISubmitHandler> submitHandler => (h, d) => h.OnSubmit(d);
        public static EventFunction<ICancelHandler> cancelHandler => (h, d) => h.OnCancel(d);
        public static EventFunction<IMoveHandler> moveHandler => (h, d) => h.OnMove((AxisEventData)d);

        /// <summary>Calls functor on each handler of target; false when target is missing, inactive or has none.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor)
            where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            bool handled = false;
            foreach (Component component in target.GetComponents<Component>())
            {
                if (!(component is T handler) || component is Behaviour b && !b.isActiveAndEnabled) continue;
                functor(handler, eventData);
                handled = true;
            }
            return handled;
        }
    }
}
