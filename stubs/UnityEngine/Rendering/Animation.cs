// Stand-in for the Unity engine (UnityEngine.Animation, the legacy component), not the engine itself: nothing is animated.
namespace UnityEngine
{
    public sealed class Animation : Behaviour
    {
        public bool Play() => true;

        public void Stop() { }
    }
}
