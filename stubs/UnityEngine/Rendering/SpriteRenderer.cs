// Stand-in for the Unity engine (UnityEngine.SpriteRenderer), not the engine itself: keeps the sprite, colour, flips
// and size it is given; nothing is drawn.
namespace UnityEngine
{
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public Vector2 size { get; set; } = Vector2.one;
    }
}
