// Stand-in for the Unity engine (UnityEngine.UI.Image), not the engine itself: a UI image that keeps its sprite and
// fill amount and draws nothing.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        float fill = 1f;

        public Sprite sprite { get; set; }

        /// <summary>Share of the image shown when filled, clamped to 0..1.</summary>
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }

        /// <summary>Sizes the image to its sprite in Unity; nothing to size here.</summary>
        public void SetNativeSize() { }
    }
}
