// Stand-in for the Unity engine (UnityEngine.EventSystems.IDeselectHandler), not the engine itself: a component told
// when its GameObject stops being the EventSystem's selection.
namespace UnityEngine.EventSystems
{
    public interface IDeselectHandler : IEventSystemHandler
    {
        void OnDeselect(BaseEventData eventData);
    }
}
