// Stand-in for the Unity engine (UnityEngine.UI.ScrollRect), not the engine itself: a scroll view; nothing of it is
// called, so it holds nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour { }
}
