// Stand-in for the Unity engine, not the engine itself: the engine's state and its frame loop (lifecycle
// messages, fixed step and physics, coroutines, Invoke, end-of-frame Destroy), driven by EngineHost.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class EngineLoop
    {
        /// <summary>
        /// Every frame here lasts exactly this long, so each Frame call advances time by 1/60 s
        /// times Time.timeScale and unscaledTime by 1/60 s. Unity instead measures how long each
        /// frame really took.
        /// </summary>
        internal const float FrameLength = 1f / 60f;
        const double Epsilon = 1e-6;

        internal static readonly List<GameObject> GameObjects = new List<GameObject>();
        internal static readonly List<Component> Components = new List<Component>();
        internal static readonly List<ScriptableObject> ScriptableObjects = new List<ScriptableObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<DelayedInvoke> Invokes = new List<DelayedInvoke>();
        static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        static List<Component> deferredWakes;

        internal static double time, fixedTime, unscaledTime;
        internal static float deltaTime;
        internal static int frameCount;
        internal static bool inFixedStep;

        internal static void Frame()
        {
            SceneManager.ProcessLoads();
            frameCount++;
            unscaledTime += FrameLength;
            deltaTime = FrameLength * Time.timeScale;
            time += deltaTime;
            RunStarts();
            // Nothing here limits how much time one frame may add. At a time scale of 60, one
            // frame adds 1 s and so runs 60 fixed steps of 1/60 s. Unity caps a frame's time at
            // Time.maximumDeltaTime.
            while (Time.fixedDeltaTime > 0f && fixedTime + Time.fixedDeltaTime <= time + Epsilon)
            {
                fixedTime += Time.fixedDeltaTime;
                inFixedStep = true;
                Broadcast("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
                Coroutine.Resume(Coroutine.Phase.Fixed);
                inFixedStep = false;
                RunStarts();
            }
            Broadcast("Update");
            RunInvokes();
            Coroutine.Resume(Coroutine.Phase.Update);
            foreach (Component c in Components.ToArray())
                if (c is Behaviour b && Ready(b)) b.EngineUpdate();
            Broadcast("LateUpdate");
            // WaitForEndOfFrame resumes straight after LateUpdate, because this frame loop renders
            // nothing. In Unity it resumes after the frame has been rendered.
            Coroutine.Resume(Coroutine.Phase.EndOfFrame);
            RunDestroys();
        }

        static bool Ready(Component c) =>
            Object.Alive(c) && c.startCalled && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

        static void Broadcast(string message)
        {
            foreach (Component c in Components.ToArray())
                if (Ready(c)) Messages.Call(c, message);
        }

        /// <summary>Calls Start on every living, active and enabled component that has not started yet.</summary>
        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (Component c in Components.ToArray())
                {
                    if (!Object.Alive(c) || !c.awakeCalled || c.startCalled || !c.gameObject.activeInHierarchy || c is Behaviour b && !b.enabled) continue;
                    c.startCalled = any = true;
                    Messages.Call(c, "Start");
                }
            }
        }

        static void RunInvokes()
        {
            foreach (DelayedInvoke i in Invokes.ToArray())
            {
                if (!Invokes.Contains(i) || time + Epsilon < i.due) continue;
                if (!Object.Alive(i.owner) || i.repeatRate < 0f) Invokes.Remove(i);
                else i.due += i.repeatRate;
                if (Object.Alive(i.owner)) Messages.Call(i.owner, i.methodName);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            Components.Add(c);
            if (c.gameObject.activeInHierarchy) Wake(c);
        }

        /// <summary>Awake (once) then OnEnable for a component that comes alive; held back while a scene is built.</summary>
        static void Wake(Component c)
        {
            if (deferredWakes != null) { deferredWakes.Add(c); return; }
            if (!Object.Alive(c) || !c.gameObject.activeInHierarchy) return;
            if (!c.awakeCalled)
            {
                c.awakeCalled = true;
                Messages.Call(c, "Awake");
            }
            if (Object.Alive(c) && !c.enabledCalled && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled))
            {
                c.enabledCalled = true;
                Messages.Call(c, "OnEnable");
            }
        }

        static void Disable(Component c)
        {
            if (!c.enabledCalled) return;
            c.enabledCalled = false;
            Messages.Call(c, "OnDisable");
        }

        /// <summary>While a scene is built, components wait to come alive until the whole scene exists.</summary>
        internal static void BeginSceneBuild() => deferredWakes = new List<Component>();

        internal static void EndSceneBuild()
        {
            List<Component> waiting = deferredWakes;
            deferredWakes = null;
            foreach (Component c in waiting) Wake(c);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.awakeCalled || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(b);
            else Disable(b);
        }

        /// <summary>go became active (or inactive) in the hierarchy, with its children that are active themselves.</summary>
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            var changed = new List<GameObject>();
            Collect(go, changed, true);
            foreach (GameObject o in changed)
                foreach (Component c in o.components.ToArray())
                {
                    if (nowActive) Wake(c);
                    else Disable(c);
                }
            if (!nowActive) Coroutine.StopWhere(c => changed.Contains(c.owner.gameObject));
        }

        static void Collect(GameObject go, List<GameObject> into, bool onlyActive)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children)
                if (!onlyActive || child.gameObject.activeSelf) Collect(child.gameObject, into, onlyActive);
        }

        internal static void ScheduleDestroy(Object obj, float delay) => destroys.Add((obj, time + delay));

        static void RunDestroys()
        {
            while (true)
            {
                var due = destroys.Where(d => d.due <= time + Epsilon).ToList();
                if (due.Count == 0) return;
                destroys.RemoveAll(d => d.due <= time + Epsilon);
                foreach (var d in due)
                    if (Object.Alive(d.obj)) DestroyNow(d.obj);
            }
        }

        /// <summary>Destroys at once: OnDisable and OnDestroy, coroutines and invokes stopped, the object gone.</summary>
        internal static void DestroyNow(Object obj)
        {
            switch (obj)
            {
                case GameObject go:
                    var all = new List<GameObject>();
                    Collect(go, all, false);
                    var comps = all.SelectMany(o => o.components).ToList();
                    comps.ForEach(Disable);
                    foreach (Component c in comps)
                        if (c.awakeCalled) Messages.Call(c, "OnDestroy");
                    comps.ForEach(Forget);
                    foreach (GameObject o in all) { o.destroyed = true; GameObjects.Remove(o); }
                    go.transform.parentTransform?.children.Remove(go.transform);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not allowed.");
                    break;
                case Component c:
                    Disable(c);
                    if (c.awakeCalled) Messages.Call(c, "OnDestroy");
                    Forget(c);
                    c.gameObject.components.Remove(c);
                    break;
                case ScriptableObject so:
                    Messages.Call(so, "OnDisable");
                    Messages.Call(so, "OnDestroy");
                    so.destroyed = true;
                    ScriptableObjects.Remove(so);
                    break;
            }
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            Components.Remove(c);
            Coroutine.StopWhere(r => ReferenceEquals(r.owner, c));
            Invokes.RemoveAll(i => ReferenceEquals(i.owner, c));
        }

        internal static void Reset()
        {
            foreach (GameObject go in GameObjects.ToArray())
                if (Object.Alive(go) && go.transform.parent == null) DestroyNow(go);
            foreach (ScriptableObject so in ScriptableObjects.ToArray()) DestroyNow(so);
            GameObjects.Clear(); Components.Clear(); Coroutines.Clear(); Invokes.Clear(); destroys.Clear();
            deferredWakes = null;
            time = fixedTime = unscaledTime = 0;
            deltaTime = 0f;
            frameCount = 0;
            inFixedStep = false;
            Time.timeScale = 1f;
            // The fixed step is reset to one frame (1/60 s), so at time scale 1 each frame runs
            // exactly one fixed step, and at 0.5 it runs one every second frame. Unity's default
            // fixed timestep is 0.02 s.
            Time.fixedDeltaTime = FrameLength;
        }
    }
}
