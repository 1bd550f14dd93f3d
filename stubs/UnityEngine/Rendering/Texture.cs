// Stand-in for the Unity engine (UnityEngine.Texture), not the engine itself: a texture's size and filter mode.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }
}
