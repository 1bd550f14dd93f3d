// Stand-in for the Unity engine (UnityEngine.ScriptableObject), not the engine itself: a data object outside any
// GameObject; CreateInstance calls its Awake and OnEnable.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            SerializedDefaults.Fill(so);
            so.Register();
            return so;
        }

        internal void Register()
        {
            EngineLoop.ScriptableObjects.Add(this);
            Messages.Call(this, "Awake");
            Messages.Call(this, "OnEnable");
        }
    }
}
