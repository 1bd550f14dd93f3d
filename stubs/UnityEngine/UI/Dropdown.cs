// Stand-in for the Unity engine (UnityEngine.UI.Dropdown), not the engine itself: a Selectable holding a list of
// options and the chosen index; a new index raises onValueChanged. No list is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text { get; set; }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        int index;

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        /// <summary>The chosen option's index, clamped to the options.</summary>
        public int value
        {
            get => index;
            set
            {
                int v = Mathf.Clamp(value, 0, Mathf.Max(0, options.Count - 1));
                if (v == index) return;
                index = v;
                onValueChanged.Invoke(index);
            }
        }

        public void AddOptions(List<OptionData> options) => this.options.AddRange(options);

        public void ClearOptions()
        {
            options.Clear();
            index = 0;
        }
    }
}
