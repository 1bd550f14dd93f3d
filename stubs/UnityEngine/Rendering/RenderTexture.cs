// Stand-in for the Unity engine (UnityEngine.RenderTexture), not the engine itself: a render target's size;
// created on construction, until Release.
namespace UnityEngine
{
    public sealed class RenderTexture : Texture
    {
        bool created = true;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
        }

        public bool useMipMap { get; set; }

        public bool IsCreated() => created;
        public void Release() => created = false;
    }
}
