// Stand-in for the Unity engine's TextMesh Pro (TMPro.TMP_Text), not the engine or the package itself: the base
// of the TextMesh Pro texts, which keep their (rich) text and colour and draw nothing.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        public virtual string text { get; set; } = "";
    }
}
