// Stand-in for the Unity engine (UnityEngine.Renderer), not the engine itself: keeps the values a renderer is given
// (material, sorting, enabled); nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material m_Material;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        /// <summary>The renderer's own material: on first use a copy of the shared one (or a default), as in Unity.</summary>
        public Material material
        {
            get
            {
                if (m_Material == null || m_Material.owner != this)
                    m_Material = new Material(m_Material ?? new Material((Shader)null) { name = "Default-Material" }) { owner = this };
                return m_Material;
            }
            set
            {
                m_Material = value;
                if (value != null) value.owner = this;
            }
        }

    }
}
