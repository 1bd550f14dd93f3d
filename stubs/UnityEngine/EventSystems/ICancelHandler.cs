// Stand-in for the Unity engine (UnityEngine.EventSystems.ICancelHandler), not the engine itself: a component that
// receives the cancel event while selected.
namespace UnityEngine.EventSystems
{
    public interface ICancelHandler : IEventSystemHandler
    {
        void OnCancel(BaseEventData eventData);
    }
}
