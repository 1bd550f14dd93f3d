// Stand-in for the Unity engine, not the engine itself: one pending MonoBehaviour.Invoke or InvokeRepeating call.
namespace UnityEngine
{
    internal sealed class DelayedInvoke
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        internal readonly float repeatRate;
        internal double due;

        internal DelayedInvoke(MonoBehaviour owner, string methodName, double due, float repeatRate)
        {
            this.owner = owner; this.methodName = methodName; this.due = due; this.repeatRate = repeatRate;
        }
    }
}
