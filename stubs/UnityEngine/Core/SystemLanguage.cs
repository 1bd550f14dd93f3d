// Stand-in for the Unity engine (UnityEngine.SystemLanguage), not the engine itself: the languages the code
// compares Application.systemLanguage with (Unity's values).
namespace UnityEngine
{
    public enum SystemLanguage
    {
        English = 10,
        Japanese = 22,
        Korean = 23
    }
}
