// Part of the stand-in for Unity's engine (not Unity's code): renderers hold their materials and
// settings; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_Enabled = true;
        Material[] m_Materials = new Material[0];
        /// <summary>Which slots already hold this renderer's own copy (see material).</summary>
        [System.NonSerialized] bool[] instanced = new bool[0];

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0)
                    sharedMaterials = new Material[] { value };
                else
                {
                    m_Materials[0] = value;
                    Instanced()[0] = false;
                }
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set
            {
                m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
                instanced = new bool[m_Materials.Length];
            }
        }

        /// <summary>
        /// This renderer's own copy of its first material, made on first use, so that changing it
        /// leaves the other users of the shared material alone. A renderer with none gets a blank
        /// one (the game sets a new renderer's texture through it).
        /// </summary>
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) sharedMaterial = new Material();
                Material[] all = materials;
                return all.Length > 0 ? all[0] : null;
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                bool[] own = Instanced();
                for (int i = 0; i < m_Materials.Length; i++)
                {
                    if (!own[i] && m_Materials[i] != null)
                    {
                        Material copy = new Material(m_Materials[i]);
                        copy.name = m_Materials[i].name + " (Instance)";
                        m_Materials[i] = copy;
                    }
                    own[i] = true;
                }
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; }
        }

        bool[] Instanced()
        {
            if (instanced == null || instanced.Length != m_Materials.Length)
                instanced = new bool[m_Materials.Length];
            return instanced;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> positions = new List<Vector3>();

        public void SetVertexCount(int count)
        {
            while (positions.Count > count)
                positions.RemoveAt(positions.Count - 1);
            while (positions.Count < count)
                positions.Add(Vector3.zero);
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }
}
