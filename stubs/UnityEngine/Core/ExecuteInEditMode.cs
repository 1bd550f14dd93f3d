// Stand-in for the Unity engine (UnityEngine.ExecuteInEditMode), not the engine itself: runs a script in the editor; no effect here.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
