// Stand-in for the Unity engine (UnityEngine.EventSystems.IPointerClickHandler), not the engine itself: a component
// that receives pointer clicks.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
