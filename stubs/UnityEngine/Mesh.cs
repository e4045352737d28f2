// Part of the stand-in for Unity's engine (not Unity's code): meshes hold the geometry the scripts
// write and read back; nothing is drawn.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Vector2[] m_Uv = new Vector2[0];
        Color[] m_Colors = new Color[0];
        int[] m_Triangles = new int[0];

        public Mesh() { }

        internal Mesh Copy()
        {
            Mesh copy = new Mesh();
            copy.name = name + " Instance";
            copy.m_Vertices = m_Vertices;
            copy.m_Uv = m_Uv;
            copy.m_Colors = m_Colors;
            copy.m_Triangles = m_Triangles;
            return copy;
        }

        // The arrays are copied in and out, as Unity does, so callers may edit what they get.
        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])m_Uv.Clone(); }
            set { m_Uv = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        public Color[] colors
        {
            get { return (Color[])m_Colors.Clone(); }
            set { m_Colors = value == null ? new Color[0] : (Color[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[])m_Triangles.Clone(); }
            set { m_Triangles = value == null ? new int[0] : (int[])value.Clone(); }
        }

        /// <summary>Only one submesh is kept.</summary>
        public void SetTriangles(int[] triangles, int submesh)
        {
            this.triangles = triangles;
        }

        /// <summary>Bounds only matter for culling, which the stand-in does not do.</summary>
        public void RecalculateBounds() { }
    }

    public sealed class MeshFilter : Component
    {
        Mesh m_Mesh;
        [System.NonSerialized] bool instanced;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; instanced = false; }
        }

        /// <summary>This filter's own copy of its mesh, made on first use.</summary>
        public Mesh mesh
        {
            get
            {
                if (!instanced)
                {
                    m_Mesh = m_Mesh == null ? new Mesh() : m_Mesh.Copy();
                    instanced = true;
                }
                return m_Mesh;
            }
            set { m_Mesh = value; instanced = value != null; }
        }
    }
}
