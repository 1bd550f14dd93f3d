// Stand-in for the Unity engine (UnityEngine.Video.VideoClip), not the engine itself: a video asset reduced to its
// length in seconds, which whoever builds the scene sets.
namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        public double length { get; set; }
    }
}
