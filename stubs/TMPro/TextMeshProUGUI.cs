// Stand-in for the Unity engine's TextMesh Pro (TMPro.TextMeshProUGUI), not the engine or the package itself: a UI
// text component that keeps its text and colour and draws nothing.
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text { }
}
