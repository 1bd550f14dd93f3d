// Stand-in for the Unity engine (UnityEngine.AnimatorStateInfo), not the engine itself: the state (clip) an Animator
// is playing; fullPathHash is Animator.StringToHash of "Base Layer." + the clip's name.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public int fullPathHash { get; internal set; }
    }
}
