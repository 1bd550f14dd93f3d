// Stand-in for the Unity engine (UnityEngine.Shader), not the engine itself: a named shader; nothing is compiled.
namespace UnityEngine
{
    public sealed class Shader : Object
    {
    }
}
