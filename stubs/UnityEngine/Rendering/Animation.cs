// Stand-in for the Unity engine (UnityEngine.Animation, the legacy component), not the engine itself: remembers
// whether it was told to play; nothing is animated.
namespace UnityEngine
{
    public sealed class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public bool Play()
        {
            isPlaying = true;
            return true;
        }

        public void Stop() => isPlaying = false;
    }
}
