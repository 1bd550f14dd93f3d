// Stand-in for the Unity engine, not the engine itself: the host's handle on the engine stand-in. The host (the
// example program or a test) steps frames, resets the engine between runs, and builds the scenes that load.
using System;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Builds the named scene's root objects when SceneManager.LoadScene takes effect.</summary>
        public static Action<string> SceneBuilder { get; set; }

        /// <summary>Set when the game calls Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Stand-ins with static state of their own (Input, ...) add their reset here.</summary>
        internal static event Action Resetting;

        /// <summary>Runs one frame of 1/60 s: pending scene loads, Start, the fixed step (FixedUpdate, physics,
        /// WaitForFixedUpdate), Update, Invoke and coroutines, LateUpdate, WaitForEndOfFrame, then Destroy.</summary>
        public static void Frame() => EngineLoop.Frame();

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) EngineLoop.Frame();
        }

        /// <summary>Destroys every object (OnDisable, OnDestroy) and clears the engine's static state: time, scenes and
        /// sceneLoaded handlers, preferences held in memory, QuitRequested, and the other stand-ins' state (Resetting).
        /// SceneBuilder and Application.persistentDataPath stay as the host set them.</summary>
        public static void Reset()
        {
            EngineLoop.Reset();
            SceneManagement.SceneManager.Reset();
            PlayerPrefs.Reset();
            QuitRequested = false;
            Resetting?.Invoke();
        }
    }
}
