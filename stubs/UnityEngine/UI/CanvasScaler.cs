// Stand-in for the Unity engine (UnityEngine.UI.CanvasScaler), not the engine itself: keeps the canvas scale factor
// it is given.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public float scaleFactor { get; set; } = 1f;
    }
}
