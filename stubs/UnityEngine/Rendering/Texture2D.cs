// Stand-in for the Unity engine (UnityEngine.Texture2D), not the engine itself: an image of a given size; no pixels
// are drawn.
namespace UnityEngine
{
    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
