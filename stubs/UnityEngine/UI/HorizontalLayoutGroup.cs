// Stand-in for the Unity engine (UnityEngine.UI.HorizontalLayoutGroup), not the engine itself: a row layout that
// lays nothing out here.
namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : LayoutGroup { }
}
