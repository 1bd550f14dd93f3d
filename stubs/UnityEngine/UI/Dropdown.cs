// Stand-in for the Unity engine (UnityEngine.UI.Dropdown), not the engine itself: a Selectable that takes a list of
// options; no list is drawn and no option is chosen, so none are kept.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text { get; set; }
        }

        public void AddOptions(List<OptionData> options) { }

        public void ClearOptions() { }
    }
}
