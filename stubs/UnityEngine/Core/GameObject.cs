// Stand-in for the Unity engine (UnityEngine.GameObject), not the engine itself: a named, activatable holder of
// components in a Transform hierarchy; components come alive (Awake, OnEnable) as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal SceneData sceneData;
        bool active = true;
        Transform tr;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            sceneData = SceneManager.TargetScene;
            bool rect = components != null && components.Contains(typeof(RectTransform));
            tr = rect ? new RectTransform() : new Transform();
            tr.gameObject = this;
            this.components.Add(tr);
            EngineLoop.GameObjects.Add(this);
            if (components != null)
                foreach (Type t in components) AddComponent(t);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        /// <summary>
        /// This stub keeps any int as the layer. Unity accepts only layers 0 to 31 and reports an
        /// error for any other value.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// This stub accepts any string as a tag, and CompareTag only compares the strings. Unity
        /// rejects setting a tag that is not defined in its tag list, and reports an error when
        /// comparing against one.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool CompareTag(string tag) => this.tag == tag;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);

        internal void SetActiveFlag(bool value) => active = value;

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool before = activeInHierarchy;
            active = value;
            if (before != activeInHierarchy) EngineLoop.ActiveChanged(this, !before);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(tr is RectTransform)) tr.ReplaceWithRect();
                return tr;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            var c = (Component)Activator.CreateInstance(type, true);
            SerializedDefaults.Fill(c);
            c.gameObject = this;
            components.Add(c);
            EngineLoop.ComponentAdded(c);
            return c;
        }

        internal void ReplaceTransform(Transform newTransform)
        {
            components[components.IndexOf(tr)] = newTransform;
            tr = newTransform;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            // As in Unity, the object itself is searched even when inactive; its children only when active.
            found.AddRange(components.OfType<T>());
            foreach (Transform child in tr.children) child.gameObject.CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            found.AddRange(components.OfType<T>());
            foreach (Transform child in tr.children) child.gameObject.CollectInChildren(found, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy)
                    foreach (Component c in t.gameObject.components)
                        if (c is T found) return found;
            return default;
        }

        /// <summary>Calls the method named methodName (no parameter, or one taking value) on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (Component c in components.ToList())
                if (c is MonoBehaviour && Object.Alive(c))
                    received |= Messages.Send(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
