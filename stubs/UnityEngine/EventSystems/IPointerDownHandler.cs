// Stand-in for the Unity engine (UnityEngine.EventSystems.IPointerDownHandler), not the engine itself: a component
// that receives pointer presses.
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
