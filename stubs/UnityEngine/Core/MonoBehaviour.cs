// Stand-in for the Unity engine (UnityEngine.MonoBehaviour), not the engine itself: the base of scripts, whose
// messages (Awake, Start, Update, ...) the engine finds by name; coroutines and delayed Invoke.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine);

        public Coroutine StartCoroutine(string methodName) =>
            Coroutine.Start(this, Messages.Find(GetType(), methodName, 0)?.Invoke(this, null) as IEnumerator);

        public void StopCoroutine(Coroutine routine) => Coroutine.StopWhere(c => c == routine && ReferenceEquals(c.owner, this));
        public void StopAllCoroutines() => Coroutine.StopWhere(c => ReferenceEquals(c.owner, this));

        /// <summary>Calls the method named methodName after time seconds of game time.</summary>
        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1f);

        /// <summary>Calls the method named methodName after time seconds, then every repeatRate seconds.</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            EngineLoop.Invokes.Add(new DelayedInvoke(this, methodName, EngineLoop.time + time, repeatRate));

        public void CancelInvoke(string methodName) => EngineLoop.Invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.methodName == methodName);

        public static void print(object message) => Debug.Log(message);
    }
}
