// Stand-in for the Unity engine (UnityEngine.EventSystems.PointerEventData), not the engine itself: the data of a
// pointer (mouse) event.
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        /// <summary>Clicks in a row (2 for a double click).</summary>
        public int clickCount;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }
}
