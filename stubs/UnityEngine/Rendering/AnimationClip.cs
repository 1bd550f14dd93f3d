// Stand-in for the Unity engine (UnityEngine.AnimationClip), not the engine itself: a clip of a given length (seconds)
// with its animation events; whoever builds a scene makes one, e.g.
// new AnimationClip { name = "Open", length = 1f, events = new[] { new AnimationEvent { time = 0.5f, functionName = "OnOpened" } } }.
namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
        public bool isLooping => wrapMode == WrapMode.Loop;
    }
}
