// Stand-in for the Unity engine (UnityEngine.UI.LayoutRebuilder), not the engine itself: there is no layout pass, so
// a rebuild request does nothing.
namespace UnityEngine.UI
{
    public static class LayoutRebuilder
    {
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }
}
