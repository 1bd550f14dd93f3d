// Stand-in for the Unity engine (UnityEngine.UI.Slider), not the engine itself: a horizontal value slider; the value
// is clamped to minValue..maxValue (and rounded with wholeNumbers), a change raises onValueChanged, and left/right
// moves step it when there is no explicit neighbour that way.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        float current, min, max = 1f;
        bool whole;

        public RectTransform fillRect { get; set; }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float minValue { get => min; set { min = value; Set(current, true); } }
        public float maxValue { get => max; set { max = value; Set(current, true); } }
        public bool wholeNumbers { get => whole; set { whole = value; Set(current, true); } }

        public virtual float value { get => current; set => Set(value, true); }


        protected virtual void Set(float input, bool sendCallback)
        {
            float v = Mathf.Clamp(input, min, max);
            if (whole) v = Mathf.Round(v);
            if (current == v) return;
            current = v;
            if (sendCallback) onValueChanged.Invoke(v);
        }

        float StepSize => whole ? 1f : (max - min) * 0.1f;

        public override void OnMove(AxisEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
                base.OnMove(eventData);
            else if (eventData.moveDir == MoveDirection.Left && FindSelectableOnLeft() == null)
                Set(current - StepSize, true);
            else if (eventData.moveDir == MoveDirection.Right && FindSelectableOnRight() == null)
                Set(current + StepSize, true);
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
