// Stand-in for Unity's engine (UnityEngine): Mesh (vertex data kept in arrays, bounds computed
// from the vertices) and MeshFilter (sharedMesh, and `mesh` that copies the shared mesh on first
// access as Unity does).
namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        int[] m_Triangles = new int[0];
        Color[] m_Colors = new Color[0];

        // The MeshFilter whose `mesh` copy this is; another filter copies it again.
        internal MeshFilter owner;

        // Like Unity, the getters return copies and the setters copy the given arrays.
        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[])m_Triangles.Clone(); }
            set { m_Triangles = value == null ? new int[0] : (int[])value.Clone(); }
        }

        public Color[] colors
        {
            get { return (Color[])m_Colors.Clone(); }
            set { m_Colors = value == null ? new Color[0] : (Color[])value.Clone(); }
        }

        public Bounds bounds
        {
            get
            {
                if (m_Vertices.Length == 0)
                {
                    return new Bounds(Vector3.zero, Vector3.zero);
                }
                Vector3 min = m_Vertices[0];
                Vector3 max = m_Vertices[0];
                foreach (Vector3 v in m_Vertices)
                {
                    min = Vector3.Min(min, v);
                    max = Vector3.Max(max, v);
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        /// <summary>Bounds are always computed from the vertices, so there is nothing to do.</summary>
        public void RecalculateBounds()
        {
        }

        internal Mesh Copy()
        {
            Mesh copy = new Mesh();
            copy.name = name + " Instance";
            copy.m_Vertices = (Vector3[])m_Vertices.Clone();
            copy.m_Triangles = (int[])m_Triangles.Clone();
            copy.m_Colors = (Color[])m_Colors.Clone();
            return copy;
        }
    }

    public class MeshFilter : Component
    {
        Mesh m_Mesh;

        public Mesh sharedMesh
        {
            set { m_Mesh = value; }
        }

        /// <summary>The first access replaces the shared mesh by a copy owned by this filter.</summary>
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null)
                {
                    m_Mesh = new Mesh();
                    m_Mesh.owner = this;
                }
                else if (!ReferenceEquals(m_Mesh.owner, this))
                {
                    m_Mesh = m_Mesh.Copy();
                    m_Mesh.owner = this;
                }
                return m_Mesh;
            }
            set
            {
                m_Mesh = value;
                if (value != null)
                {
                    value.owner = this;
                }
            }
        }
    }
}
