// Stand-in for the Unity engine (UnityEngine.TextAsset), not the engine itself: a text file's contents; whoever
// builds a scene makes one with new TextAsset("contents").
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() : this("") { }

        public TextAsset(string text) { this.text = text ?? ""; }

        public string text { get; }
        public byte[] bytes => Encoding.UTF8.GetBytes(text);

        public override string ToString() => text;
    }
}
