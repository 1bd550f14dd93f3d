// Stand-in for the Unity engine (UnityEngine.UI.Slider), not the engine itself: a horizontal value slider; the value
// is clamped to 0..1, and left/right moves step it by 0.1 when there is no explicit neighbour that way.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        float current;

        public RectTransform fillRect { get; set; }

        public virtual float value { get => current; set => current = Mathf.Clamp01(value); }

        public override void OnMove(AxisEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
                base.OnMove(eventData);
            else if (eventData.moveDir == MoveDirection.Left && FindSelectableOnLeft() == null)
                value -= 0.1f;
            else if (eventData.moveDir == MoveDirection.Right && FindSelectableOnRight() == null)
                value += 0.1f;
            else
                base.OnMove(eventData);
        }

        /// <summary>With automatic navigation, left and right adjust the value instead of leaving the slider.</summary>
        public override Selectable FindSelectableOnLeft() =>
            navigation.mode == Navigation.Mode.Automatic ? null : base.FindSelectableOnLeft();

        public override Selectable FindSelectableOnRight() =>
            navigation.mode == Navigation.Mode.Automatic ? null : base.FindSelectableOnRight();
    }
}
