// Stand-in for the Unity engine (UnityEngine.Sprite), not the engine itself: a named part of a texture, with its
// rect in pixels.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) => new Sprite { rect = rect };
    }
}
