// Stand-in for UnityEngine.Mesh: stores the vertex, normal, uv, colour and index arrays it is given; nothing is drawn.
using System.Collections.Generic;
using Unity.Collections;

namespace UnityEngine
{
    public enum MeshTopology
    {
        Triangles = 0,
        Quads = 2,
        Lines = 3,
        LineStrip = 4,
        Points = 5
    }

    // One mesh placed into a combined mesh: its transform and lightmap placement.
    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
        public Vector4 lightmapScaleOffset;
        public Vector4 realtimeLightmapScaleOffset;
    }

    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Color[] m_Colors = new Color[0];
        int[] m_Indices = new int[0];
        readonly Dictionary<int, Vector4[]> m_UVs = new Dictionary<int, Vector4[]>();

        public int vertexCount => m_Vertices.Length;
        public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = (Vector3[])value.Clone(); }
        /// <summary>
        /// This is read-only here, while Unity's colors can also be assigned, so colours enter only
        /// through SetColors.
        /// </summary>
        public Color[] colors => (Color[])m_Colors.Clone();
        /// <summary>
        /// Assignment copies the array without checking indices against vertexCount or
        /// recalculating bounds, both of which Unity does.
        /// </summary>
        public int[] triangles { get => (int[])m_Indices.Clone(); set => m_Indices = (int[])value.Clone(); }
        public MeshTopology topology { get; private set; }
        /// <summary>
        /// RecalculateNormals writes its result here, but unlike Unity there is no normals property
        /// to read it back.
        /// </summary>
        Vector3[] m_Normals = new Vector3[0];

        // Each vertex gets the normalised sum of the face normals of the triangles that use it.
        public void RecalculateNormals()
        {
            var n = new Vector3[m_Vertices.Length];
            for (int i = 0; i + 2 < m_Indices.Length; i += 3)
            {
                Vector3 a = m_Vertices[m_Indices[i]], b = m_Vertices[m_Indices[i + 1]], c = m_Vertices[m_Indices[i + 2]];
                Vector3 face = Vector3.Cross(b - a, c - a);
                n[m_Indices[i]] += face;
                n[m_Indices[i + 1]] += face;
                n[m_Indices[i + 2]] += face;
            }
            for (int i = 0; i < n.Length; i++)
                n[i] = n[i].normalized;
            m_Normals = n;
        }
        public Bounds bounds { get; set; }
        public Vector2[] uv
        {
            get => m_UVs.TryGetValue(0, out Vector4[] uvs) ? System.Array.ConvertAll(uvs, v => new Vector2(v.x, v.y)) : new Vector2[0];
            set => m_UVs[0] = System.Array.ConvertAll(value, v => new Vector4(v.x, v.y, 0, 0));
        }

        // The box around the vertices.
        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0)
            {
                bounds = default;
                return;
            }
            Vector3 lo = m_Vertices[0], hi = m_Vertices[0];
            foreach (Vector3 v in m_Vertices)
            {
                lo = Vector3.Min(lo, v);
                hi = Vector3.Max(hi, v);
            }
            bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
        }
        public bool isDynamic { get; private set; }

        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_Colors = new Color[0];
            m_Indices = new int[0];
            m_Normals = new Vector3[0];
            m_UVs.Clear();
            m_SubMeshStarts = new[] { 0 };
        }

        static T[] Slice<T>(NativeArray<T> data, int start, int length) where T : struct
        {
            var array = new T[length];
            for (int i = 0; i < length; i++)
                array[i] = data[start + i];
            return array;
        }

        public void SetVertices(List<Vector3> inVertices) => m_Vertices = inVertices.ToArray();
        public void SetVertices(NativeArray<Vector3> inVertices, int start, int length) => m_Vertices = Slice(inVertices, start, length);
        public void SetUVs(int channel, List<Vector4> uvs) => m_UVs[channel] = uvs.ToArray();
        public void SetUVs(int channel, List<Vector2> uvs) => m_UVs[channel] = uvs.ConvertAll(uv => new Vector4(uv.x, uv.y, 0f, 0f)).ToArray();
        public void SetColors(List<Color> inColors) => m_Colors = inColors.ToArray();
        public void SetUVs(int channel, NativeArray<Vector4> uvs, int start, int length) => m_UVs[channel] = Slice(uvs, start, length);
        public void SetColors(NativeArray<Color> inColors, int start, int length) => m_Colors = Slice(inColors, start, length);

        public void GetUVs(int channel, List<Vector4> uvs)
        {
            uvs.Clear();
            if (m_UVs.TryGetValue(channel, out Vector4[] stored))
                uvs.AddRange(stored);
        }

        /// <summary>
        /// calculateBounds is ignored and bounds keep their old value, where Unity recalculates
        /// them when it is true.
        /// </summary>
        public void SetIndices(List<int> indices, MeshTopology topology, int submesh, bool calculateBounds) => SetIndices(indices, topology, submesh);

        /// <summary>
        /// submesh is ignored and the list replaces every index of the mesh, whereas Unity sets
        /// only that submesh's indices.
        /// </summary>
        public void SetIndices(List<int> indices, MeshTopology topology, int submesh)
        {
            m_Indices = indices.ToArray();
            this.topology = topology;
        }

        public void SetIndices(NativeArray<int> indices, int indicesStart, int indicesLength, MeshTopology topology, int submesh, bool calculateBounds = true, int baseVertex = 0)
        {
            m_Indices = Slice(indices, indicesStart, indicesLength);
            for (int i = 0; i < m_Indices.Length; i++)
                m_Indices[i] += baseVertex;
            this.topology = topology;
        }

        // One index list for all instances; without mergeSubMeshes each instance's indices are a submesh of their own. Appends the meshes' vertices (moved by their transforms), indices and colours; their
        // second uv set, with lightmap data, is placed by each instance's lightmap scale and offset.
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices, bool hasLightmapData)
        {
            var vertices = new List<Vector3>();
            var indices = new List<int>();
            var lightmapUVs = new List<Vector4>();
            var subMeshStarts = new List<int>();
            foreach (CombineInstance c in combine)
            {
                subMeshStarts.Add(indices.Count);
                if (c.mesh == null)
                {
                    // As the engine does, an instance without a mesh is reported and left empty.
                    Debug.LogError("Combine mesh instance is null");
                    continue;
                }
                Matrix4x4 m = c.transform;
                foreach (int index in c.mesh.m_Indices)
                    indices.Add(vertices.Count + index);
                foreach (Vector3 v in c.mesh.m_Vertices)
                    vertices.Add(useMatrices ? new Vector3(m.m00 * v.x + m.m01 * v.y + m.m02 * v.z + m.m03,
                        m.m10 * v.x + m.m11 * v.y + m.m12 * v.z + m.m13, m.m20 * v.x + m.m21 * v.y + m.m22 * v.z + m.m23) : v);
                c.mesh.m_UVs.TryGetValue(1, out Vector4[] uv);
                for (int i = 0; i < c.mesh.m_Vertices.Length; i++)
                {
                    Vector4 p = uv != null && i < uv.Length ? uv[i] : default;
                    Vector4 so = c.lightmapScaleOffset;
                    lightmapUVs.Add(hasLightmapData ? new Vector4(p.x * so.x + so.z, p.y * so.y + so.w, 0, 0) : p);
                }
            }
            // Clear empties colours, normals and the first uv set, so the result keeps only
            // vertices, indices and the second uv set, while Unity's combine carries those over
            // too.
            Clear();
            m_Vertices = vertices.ToArray();
            m_Indices = indices.ToArray();
            m_UVs[1] = lightmapUVs.ToArray();
            m_SubMeshStarts = mergeSubMeshes || combine.Length == 0 ? new[] { 0 } : subMeshStarts.ToArray();
        }

        int[] m_SubMeshStarts = { 0 };

        public int subMeshCount => m_SubMeshStarts.Length;

        public void MarkDynamic() => isDynamic = true;

        public void MarkModified() { }

        // Nothing is sent to a GPU; the arrays stay readable.
        public void UploadMeshData(bool markNoLongerReadable) { }
    }
}
