// Stand-in for the Unity engine (UnityEngine.TextAsset), not the engine itself: a text file's contents; whoever
// builds a scene makes one with new TextAsset("contents").
namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text ?? ""; }

        public string text { get; }

        public override string ToString() => text;
    }
}
