// Stand-in for the Unity engine (UnityEngine.UI.LayoutGroup), not the engine itself: the base of the layout groups,
// which lay nothing out here (children keep the positions they are given).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour { }
}
