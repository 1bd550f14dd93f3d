// Stand-in for the Unity engine (UnityEngine.Video.VideoRenderMode), not the engine itself: where a VideoPlayer
// would draw.
namespace UnityEngine.Video
{
    public enum VideoRenderMode
    {
        CameraNearPlane = 1
    }
}
