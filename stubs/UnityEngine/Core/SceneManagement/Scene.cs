// Stand-in for the Unity engine (UnityEngine.SceneManagement.Scene), not the engine itself: a handle on a loaded
// scene: its name and root objects.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly SceneData data;

        internal Scene(SceneData data) { this.data = data; }

        public string name => data?.name;

        public GameObject[] GetRootGameObjects()
        {
            SceneData d = data;
            return EngineLoop.GameObjects.Where(g => g.transform.parent == null && g.sceneData == d).ToArray();
        }
    }
}
