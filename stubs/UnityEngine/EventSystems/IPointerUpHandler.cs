// Stand-in for the Unity engine (UnityEngine.EventSystems.IPointerUpHandler), not the engine itself: a component
// that receives pointer releases.
namespace UnityEngine.EventSystems
{
    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
