// Stand-in for the Unity engine (UnityEngine.Material), not the engine itself: keeps the shader properties it is
// given (colours, floats, textures, texture offsets); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        /// <summary>The renderer whose own (instance) material this is.</summary>
        internal Renderer owner;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        /// <summary>A copy of source, with its shader and properties.</summary>
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            properties = new Dictionary<string, object>(source.properties);
        }

        public Shader shader { get; set; }


        public Texture mainTexture
        {
            get => properties.TryGetValue("_MainTex", out var t) ? (Texture)t : null;
            set => properties["_MainTex"] = value;
        }

        public void SetColor(string name, Color value) => properties[name] = value;
        public void SetTextureOffset(string name, Vector2 value) => properties[name + "_ST.offset"] = value;
    }
}
