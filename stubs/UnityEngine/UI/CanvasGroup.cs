// Stand-in for the Unity engine (UnityEngine.CanvasGroup), not the engine itself: alpha and interactability shared
// by a UI subtree; a non-interactable group makes the Selectables below it non-interactable.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}
