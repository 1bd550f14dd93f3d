// Stand-in for the Unity engine (UnityEngine.CreateAssetMenuAttribute), not the engine itself: an editor menu entry for a ScriptableObject type; no effect here.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}
