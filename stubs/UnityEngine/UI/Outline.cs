// Stand-in for the Unity engine (UnityEngine.UI.Outline), not the engine itself: an outline effect on a UI graphic
// that keeps its colour and draws nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Outline : UIBehaviour
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
    }
}
