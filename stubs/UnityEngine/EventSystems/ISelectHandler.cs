// Stand-in for the Unity engine (UnityEngine.EventSystems.ISelectHandler), not the engine itself: a component told
// when its GameObject becomes the EventSystem's selection.
namespace UnityEngine.EventSystems
{
    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }
}
