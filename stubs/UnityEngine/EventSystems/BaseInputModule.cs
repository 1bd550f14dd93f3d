// Stand-in for the Unity engine (UnityEngine.EventSystems.BaseInputModule), not the engine itself: the base of the
// input modules that an EventSystem on the same GameObject runs each frame (Process) to send UI events.
namespace UnityEngine.EventSystems
{
    public abstract class BaseInputModule : UIBehaviour
    {
        BaseEventData baseEventData;

        protected EventSystem eventSystem => GetComponent<EventSystem>();

        /// <summary>Called each frame by the EventSystem while this is its active module.</summary>
        public abstract void Process();

        /// <summary>Called when this becomes the active module: selects firstSelectedGameObject if nothing is selected.</summary>
        public virtual void ActivateModule()
        {
            if (eventSystem.currentSelectedGameObject == null)
                eventSystem.SetSelectedGameObject(eventSystem.firstSelectedGameObject, GetBaseEventData());
        }

        protected virtual BaseEventData GetBaseEventData() => baseEventData ??= new BaseEventData(eventSystem);
    }
}
