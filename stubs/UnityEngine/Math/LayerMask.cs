// Stand-in for the Unity engine (UnityEngine.LayerMask), not the engine itself: a 32-bit layer mask and the
// project's layer names (Unity's built-in layers, the layers the code names, and any further name the code asks
// for is given the next free layer).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly List<string> layers = new List<string>
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Enemies", "Fade In", "Ghost", "World Bounds",
        };

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };

        /// <summary>The layer index of a layer name; empty or null gives -1.</summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = layers.IndexOf(layerName);
            if (i >= 0) return i;
            if (layers.Count >= 32) return -1;
            layers.Add(layerName);
            return layers.Count - 1;
        }

    }
}
