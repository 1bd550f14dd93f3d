// Stand-in for the Unity engine (UnityEngine.SceneManagement.SceneManager), not the engine itself: loading a
// scene takes effect at the start of the next frame: the other scenes' roots are destroyed (DontDestroyOnLoad
// objects stay), the new scene becomes active, EngineHost.SceneBuilder builds its objects, they come alive
// (Awake, OnEnable), then sceneLoaded is raised.
using System.Collections.Generic;
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly List<(string name, AsyncOperation op)> pending = new List<(string, AsyncOperation)>();
        static SceneData active;

        internal static readonly SceneData DontDestroyScene = new SceneData("DontDestroyOnLoad");

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        static SceneManager() { Reset(); }

        /// <summary>The scene that new root objects go into.</summary>
        internal static SceneData TargetScene => active;

        public static Scene GetActiveScene() => new Scene(active);

        public static void LoadScene(string sceneName) => pending.Add((sceneName, null));

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            pending.Add((sceneName, op));
            return op;
        }

        /// <summary>Loads the requested scenes, in order; an async load waits while its activation is held back.</summary>
        internal static void ProcessLoads()
        {
            while (pending.Count > 0)
            {
                var (name, op) = pending[0];
                if (op != null && !op.allowSceneActivation) { op.progress = 0.9f; return; }
                pending.RemoveAt(0);
                Load(name);
                op?.Complete();
            }
        }

        static void Load(string name)
        {
            foreach (GameObject go in EngineLoop.GameObjects.ToArray())
                if (Object.Alive(go) && go.transform.parent == null && go.sceneData != DontDestroyScene) EngineLoop.DestroyNow(go);
            active = new SceneData(name);
            EngineLoop.BeginSceneBuild();
            try { EngineHost.SceneBuilder?.Invoke(name); }
            finally { EngineLoop.EndSceneBuild(); }
            sceneLoaded?.Invoke(new Scene(active), LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            pending.Clear();
            sceneLoaded = null;
            active = new SceneData("");
        }
    }
}
