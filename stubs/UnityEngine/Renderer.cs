// Stand-in for Unity's engine (UnityEngine): Renderer, MeshRenderer, SpriteRenderer, Material,
// Shader and TextMesh. Nothing is drawn; they hold what the game sets (materials, colours, texts).
namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>No renderer, so global shader values are dropped.</summary>
        public static void SetGlobalFloat(string name, float value)
        {
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;

        // The Renderer whose `material` copy this is; another renderer copies it again.
        internal Renderer owner;

        // For AssetBundle's default material.
        internal Material()
        {
        }

        public Material(Material source)
        {
            color = source.color;
            name = source.name;
        }
    }

    public class Renderer : Component
    {
        Material m_Material;

        public Material sharedMaterial
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        /// <summary>The first access replaces the shared material by a copy owned by this renderer.</summary>
        public Material material
        {
            get
            {
                if (m_Material != null && !ReferenceEquals(m_Material.owner, this))
                {
                    Material copy = new Material(m_Material);
                    copy.name = m_Material.name + " (Instance)";
                    copy.owner = this;
                    m_Material = copy;
                }
                return m_Material;
            }
            set
            {
                m_Material = value;
                if (value != null)
                {
                    value.owner = this;
                }
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;

        /// <summary>World-space bounds of the sprite: its local bounds moved and scaled by the transform (rotation ignored).</summary>
        public Bounds bounds
        {
            get
            {
                if (sprite == null)
                {
                    return new Bounds(transform.position, Vector3.zero);
                }
                Bounds local = sprite.bounds;
                Vector3 s = transform.lossyScale;
                Vector3 size = Vector3.Scale(local.size, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
                return new Bounds(transform.TransformPoint(local.center), size);
            }
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color;
    }
}
