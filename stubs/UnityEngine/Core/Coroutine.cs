// Stand-in for the Unity engine (UnityEngine.Coroutine), not the engine itself: a running coroutine. It steps its
// IEnumerator (a yielded IEnumerator runs nested, its caller resumes when it ends) and waits on what it yields.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase { Update, Fixed, EndOfFrame }

        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingOn;
        int yieldFrame;
        double wakeTime;
        internal bool done;

        Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine);
            EngineLoop.Coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopWhere(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in EngineLoop.Coroutines.FindAll(match)) c.done = true;
            EngineLoop.Coroutines.RemoveAll(match);
        }

        Phase WaitPhase => waitingOn is WaitForFixedUpdate ? Phase.Fixed : waitingOn is WaitForEndOfFrame ? Phase.EndOfFrame : Phase.Update;

        bool Ready(Phase phase)
        {
            if (done || phase != WaitPhase) return false;
            if (phase != Phase.Update) return true;
            switch (waitingOn)
            {
                case WaitForSeconds _: return EngineLoop.time + 1e-6 >= wakeTime;
                case Coroutine inner: return inner.done;
                case AsyncOperation op: return op.isDone;
                default: return Time.frameCount > yieldFrame;
            }
        }

        /// <summary>Resumes every coroutine that waits for this phase and is ready.</summary>
        internal static void Resume(Phase phase)
        {
            foreach (Coroutine c in EngineLoop.Coroutines.ToArray())
                if (c.Ready(phase)) c.Step();
        }

        void Step()
        {
            while (stack.Count > 0)
            {
                if (!Object.Alive(owner) || !owner.gameObject.activeInHierarchy) break;
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); break; }
                if (!moved) { stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested) { stack.Push(nested); continue; }
                waitingOn = current;
                yieldFrame = EngineLoop.inFixedStep ? Time.frameCount - 1 : Time.frameCount;
                if (current is WaitForSeconds w) wakeTime = EngineLoop.time + w.seconds;
                return;
            }
            done = true;
            EngineLoop.Coroutines.Remove(this);
        }
    }
}
