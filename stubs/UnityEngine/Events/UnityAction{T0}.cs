// Stand-in for the Unity engine (UnityEngine.Events.UnityAction<T0>), not the engine itself: a one-argument
// listener.
namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
}
