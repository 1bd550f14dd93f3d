// Stand-in for the Unity engine (UnityEngine.EventSystems.EventSystem), not the engine itself: holds the UI
// selection, tells the old and new selection (OnDeselect/OnSelect) when it changes, and each frame lets its active
// input module turn input into UI events. The first enabled EventSystem is EventSystem.current.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();

        public static EventSystem current => systems.Count > 0 ? systems[0] : null;

        /// <summary>Selected by the input module when it becomes active and nothing is selected yet.</summary>
        public GameObject firstSelectedGameObject;

        GameObject selected;
        BaseEventData dummyData;
        BaseInputModule currentModule;

        public GameObject currentSelectedGameObject => selected;
        public bool alreadySelecting { get; private set; }

        public void SetSelectedGameObject(GameObject selected) =>
            SetSelectedGameObject(selected, dummyData ??= new BaseEventData(this));

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (alreadySelecting)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            if (selected == this.selected) return;
            alreadySelecting = true;
            ExecuteEvents.Execute(this.selected, pointer, ExecuteEvents.deselectHandler);
            this.selected = selected;
            ExecuteEvents.Execute(selected, pointer, ExecuteEvents.selectHandler);
            alreadySelecting = false;
        }

        protected override void OnEnable() => systems.Add(this);
        protected override void OnDisable() => systems.Remove(this);

        protected virtual void Update()
        {
            if (current != this) return;
            BaseInputModule module = null;
            foreach (BaseInputModule m in GetComponents<BaseInputModule>())
                if (m.IsActive()) { module = m; break; }
            if (module != currentModule)
            {
                currentModule = module;
                if (module != null) module.ActivateModule();
            }
            if (module != null) module.Process();
        }
    }
}
