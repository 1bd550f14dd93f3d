// Stand-in for the Unity engine (UnityEngine.EventSystems.BaseEventData), not the engine itself: the data sent with
// a UI event; setting selectedObject changes its EventSystem's selection.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        readonly EventSystem eventSystem;

        public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }

        public GameObject selectedObject
        {
            get => eventSystem.currentSelectedGameObject;
            set => eventSystem.SetSelectedGameObject(value, this);
        }
    }
}
