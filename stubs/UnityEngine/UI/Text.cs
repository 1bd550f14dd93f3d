// Stand-in for the Unity engine (UnityEngine.UI.Text), not the engine itself: a UI label that keeps its text and
// draws nothing.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
    }
}
