// Stand-in for the Unity engine (UnityEngine.AnimatorStateInfo), not the engine itself: the state (clip) an Animator
// is playing; hashes are Animator.StringToHash of the clip name and of "Base Layer." + name.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string name;

        public int fullPathHash { get; internal set; }
        public int shortNameHash { get; internal set; }
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }

    }
}
