// Stand-in for the Unity engine (UnityEngine.SerializeField), not the engine itself: marks a private field as serialized (JsonUtility writes it, Instantiate copies it).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
