// Stand-in for the Unity engine (UnityEngine.Canvas), not the engine itself: the root of a UI; keeps its camera and
// draws nothing.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public float referencePixelsPerUnit { get; set; } = 100f;
    }
}
