// Stand-in for the Unity engine (UnityEngine.Keyframe), not the engine itself: one key of an AnimationCurve.
namespace UnityEngine
{
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;
    }
}
