// Stand-in for the Unity engine (UnityEngine.Cursor), not the engine itself: keeps whether the pointer shows.
namespace UnityEngine
{
    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }
}
