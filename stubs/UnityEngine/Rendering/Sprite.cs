// Stand-in for the Unity engine (UnityEngine.Sprite), not the engine itself: a named part of a texture, with its
// rect in pixels and its bounds in world units.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        /// <summary>The sprite's box in local world units, around its pivot.</summary>
        public Bounds bounds =>
            new Bounds(new Vector3((rect.width / 2f - pivot.x) / pixelsPerUnit, (rect.height / 2f - pivot.y) / pixelsPerUnit, 0f),
                new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));

        /// <summary>A sprite of the rect of texture; pivot is relative (0..1) to the rect, as in Unity.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) => new Sprite
        {
            texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit,
            pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
        };
    }
}
