// Stand-in for Odin Inspector (Sirenix.OdinInspector.SerializedMonoBehaviour), not the package itself: a plain
// MonoBehaviour; Odin's extra serialization of dictionaries and nested lists does not happen here, whoever builds
// the objects fills those fields.
namespace Sirenix.OdinInspector
{
    public class SerializedMonoBehaviour : UnityEngine.MonoBehaviour
    {
    }
}
