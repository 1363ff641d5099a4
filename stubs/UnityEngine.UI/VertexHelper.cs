// Stand-in for Unity UI's VertexHelper: collects the vertices and triangles of a UI mesh and fills a Mesh with them.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class VertexHelper : IDisposable
    {
        readonly List<Vector3> m_Positions = new List<Vector3>();
        readonly List<Color> m_Colors = new List<Color>();
        readonly List<Vector4> m_Uv0s = new List<Vector4>();
        readonly List<Vector4> m_Uv1s = new List<Vector4>();
        readonly List<int> m_Indices = new List<int>();

        public void Clear()
        {
            m_Positions.Clear();
            m_Colors.Clear();
            m_Uv0s.Clear();
            m_Uv1s.Clear();
            m_Indices.Clear();
        }

        /// <summary>
        /// This stub drops normal and tangent, so the filled mesh gets none; Unity's keeps both and
        /// FillMesh writes them.
        /// </summary>
        public void AddVert(Vector3 position, Color32 color, Vector4 uv0, Vector4 uv1, Vector3 normal, Vector4 tangent)
        {
            m_Positions.Add(position);
            m_Colors.Add(color);
            m_Uv0s.Add(uv0);
            m_Uv1s.Add(uv1);
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            m_Indices.Add(idx0);
            m_Indices.Add(idx1);
            m_Indices.Add(idx2);
        }

        public void FillMesh(Mesh mesh)
        {
            mesh.Clear();
            mesh.SetVertices(m_Positions);
            mesh.SetColors(m_Colors);
            mesh.SetUVs(0, m_Uv0s);
            mesh.SetUVs(1, m_Uv1s);
            mesh.SetIndices(m_Indices, MeshTopology.Triangles, 0);
        }

        public void Dispose() => Clear();
    }
}
