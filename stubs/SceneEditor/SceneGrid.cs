// Stand-in for the scene editor's grid view (SceneEditor.Scene.SceneGrid): one coloured quad per cell at the cell's height, built into the object's mesh; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace SceneEditor.Scene
{
    public class SceneGrid : MonoBehaviour
    {
        Vector3 m_origin;
        int m_width;
        int m_height;
        float m_cellSize = 1f;
        float[] m_heights = new float[0];
        Color[] m_colors = new Color[0];

        public Mesh GridMesh { get; private set; }

        public void SetParams(Vector3 origin, int width, int height, float cellSize)
        {
            m_origin = origin;
            m_width = width;
            m_height = height;
            m_cellSize = cellSize;
            m_heights = new float[width * height];
            m_colors = new Color[width * height];
        }

        public void SetGridInfo(int x, int z, float height, Color color)
        {
            if (x < 0 || z < 0 || x >= m_width || z >= m_height)
                return;
            m_heights[z * m_width + x] = height;
            m_colors[z * m_width + x] = color;
        }

        // Cells below -500 (no floor) get no quad.
        public void ComputeMesh(bool keepOld)
        {
            var vertices = new List<Vector3>();
            var colors = new List<Color>();
            var indices = new List<int>();
            for (int z = 0; z < m_height; z++)
                for (int x = 0; x < m_width; x++)
                {
                    float h = m_heights[z * m_width + x];
                    if (h < -500f)
                        continue;
                    int first = vertices.Count;
                    Vector3 corner = m_origin + new Vector3(x * m_cellSize, h, z * m_cellSize);
                    vertices.Add(corner);
                    vertices.Add(corner + new Vector3(0, 0, m_cellSize));
                    vertices.Add(corner + new Vector3(m_cellSize, 0, m_cellSize));
                    vertices.Add(corner + new Vector3(m_cellSize, 0, 0));
                    for (int i = 0; i < 4; i++)
                        colors.Add(m_colors[z * m_width + x]);
                    indices.AddRange(new[] { first, first + 1, first + 2, first, first + 2, first + 3 });
                }
            var filter = GetComponent<MeshFilter>() ?? gameObject.AddComponent<MeshFilter>();
            if (GridMesh == null || !keepOld)
                GridMesh = new Mesh();
            GridMesh.Clear();
            GridMesh.SetVertices(vertices);
            GridMesh.SetColors(colors);
            GridMesh.SetIndices(indices, MeshTopology.Triangles, 0);
            filter.sharedMesh = GridMesh;
        }
    }
}
