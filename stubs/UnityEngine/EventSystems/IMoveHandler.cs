// Stand-in for the Unity engine (UnityEngine.EventSystems.IMoveHandler), not the engine itself: a component that
// receives navigation moves (up, down, left, right) while selected.
namespace UnityEngine.EventSystems
{
    public interface IMoveHandler : IEventSystemHandler
    {
        void OnMove(AxisEventData eventData);
    }
}
