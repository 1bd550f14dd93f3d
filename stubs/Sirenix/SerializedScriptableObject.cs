// Stand-in for Odin Inspector (Sirenix.OdinInspector.SerializedScriptableObject), not the package itself: a plain
// ScriptableObject; fields that Odin would fill from the asset are filled by whoever creates the object.
namespace Sirenix.OdinInspector
{
    public class SerializedScriptableObject : UnityEngine.ScriptableObject
    {
    }
}
