// Stand-in for the Unity engine (UnityEngine.Object), not the engine itself: the base of every engine object,
// with names, Unity's null semantics for destroyed objects, Instantiate, Destroy and the Find functions.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        static int nextInstanceId;
        int instanceId = ++nextInstanceId;
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public int GetInstanceID() => instanceId;

        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>
        /// Equals compares references only, so a destroyed object's Equals(null) is false in this
        /// stub, while in Unity it is true because Unity's Equals uses the same destroyed-is-null
        /// rule as ==.
        /// </summary>
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aLive = Alive(a), bLive = Alive(b);
            if (!aLive || !bLive) return aLive == bLive;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);

        public static T Instantiate<T>(T original) where T : Object => (T)EngineCloner.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)EngineCloner.Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)EngineCloner.Clone(original, parent, true, position, rotation);

        /// <summary>Destroys the object at the end of the frame (or once t seconds of game time have passed).</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (Alive(obj)) EngineLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (Alive(obj)) EngineLoop.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            // A child object or component here sends its whole root to the DontDestroyOnLoad
            // scene, whereas Unity applies DontDestroyOnLoad only to root objects and warns
            // otherwise.
            if (Alive(go)) go.transform.root.gameObject.sceneData = SceneManager.DontDestroyScene;
        }

        public static T FindObjectOfType<T>() where T : Object => FindAll(typeof(T)).Cast<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindAll(typeof(T)).Cast<T>().ToArray();

        static IEnumerable<Object> FindAll(Type type)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type))
                return EngineLoop.ScriptableObjects.Where(s => Alive(s) && type.IsInstanceOfType(s)).ToList();
            var found = new List<Object>();
            foreach (GameObject go in EngineLoop.GameObjects.ToList())
            {
                if (!Alive(go) || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found;
        }
    }
}
