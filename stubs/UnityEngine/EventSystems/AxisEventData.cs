// Stand-in for the Unity engine (UnityEngine.EventSystems.AxisEventData), not the engine itself: the data of a
// navigation move.
namespace UnityEngine.EventSystems
{
    public class AxisEventData : BaseEventData
    {
        public MoveDirection moveDir;

        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
    }
}
