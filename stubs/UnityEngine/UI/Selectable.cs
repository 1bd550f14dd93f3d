// Stand-in for the Unity engine (UnityEngine.UI.Selectable), not the engine itself: a UI control that can be
// selected through the EventSystem and navigated from: explicitly set neighbours, or else the nearest active,
// interactable Selectable in the direction of the move. No colour transitions are drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IMoveHandler, ISelectHandler, IDeselectHandler
    {
        bool interactableFlag = true;

        public Navigation navigation { get; set; } = Navigation.defaultNavigation;
        public Graphic targetGraphic { get; set; }
        public Image image => targetGraphic as Image;

        /// <summary>A control that turns non-interactable while selected loses the selection; setting it again does not.</summary>
        public bool interactable
        {
            get => interactableFlag;
            set
            {
                if (interactableFlag == value) return;
                interactableFlag = value;
                if (!value && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
                    EventSystem.current.SetSelectedGameObject(null);
            }
        }

        protected override void Awake()
        {
            if (targetGraphic == null) targetGraphic = GetComponent<Graphic>();
        }

        /// <summary>Interactable, and no enabled CanvasGroup above it (or on it) blocks interaction.</summary>
        public virtual bool IsInteractable()
        {
            if (!interactableFlag) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.interactable) return false;
            }
            return true;
        }

        public virtual void Select()
        {
            if (EventSystem.current == null || EventSystem.current.alreadySelecting) return;
            EventSystem.current.SetSelectedGameObject(gameObject);
        }

        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }

        /// <summary>Moves the selection to the neighbour in the move's direction, if there is an active one.</summary>
        public virtual void OnMove(AxisEventData eventData)
        {
            Selectable next = null;
            switch (eventData.moveDir)
            {
                case MoveDirection.Up: next = FindSelectableOnUp(); break;
                case MoveDirection.Down: next = FindSelectableOnDown(); break;
                case MoveDirection.Left: next = FindSelectableOnLeft(); break;
                case MoveDirection.Right: next = FindSelectableOnRight(); break;
            }
            if (next != null && next.IsActive()) eventData.selectedObject = next.gameObject;
        }

        public virtual Selectable FindSelectableOnUp() => Find(navigation.selectOnUp, Navigation.Mode.Vertical, Vector3.up);
        public virtual Selectable FindSelectableOnDown() => Find(navigation.selectOnDown, Navigation.Mode.Vertical, Vector3.down);
        public virtual Selectable FindSelectableOnLeft() => Find(navigation.selectOnLeft, Navigation.Mode.Horizontal, Vector3.left);
        public virtual Selectable FindSelectableOnRight() => Find(navigation.selectOnRight, Navigation.Mode.Horizontal, Vector3.right);

        Selectable Find(Selectable explicitTarget, Navigation.Mode axis, Vector3 dir)
        {
            if (navigation.mode == Navigation.Mode.Explicit) return explicitTarget;
            return (navigation.mode & axis) != 0 ? FindSelectable(dir) : null;
        }

        /// <summary>
        /// The active, interactable, navigable Selectable ahead in direction dir whose position scores best: the
        /// distance along dir divided by the squared distance, so near and straight ahead wins.
        /// </summary>
        public Selectable FindSelectable(Vector3 dir)
        {
            Vector3 from = transform.position;
            Selectable best = null;
            float bestScore = 0f;
            foreach (Selectable sel in FindObjectsOfType<Selectable>())
            {
                if (sel == this || !sel.IsActive() || !sel.IsInteractable() || sel.navigation.mode == Navigation.Mode.None)
                    continue;
                Vector3 v = sel.transform.position - from;
                float along = Vector3.Dot(dir, v);
                if (along <= 0f) continue;
                float score = along / v.sqrMagnitude;
                if (score > bestScore) { bestScore = score; best = sel; }
            }
            return best;
        }
    }
}
