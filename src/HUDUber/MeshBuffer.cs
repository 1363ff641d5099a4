using System;
using System.Collections.Generic;
using UnityEngine;

namespace HUDUber
{
    /// <summary>
    /// Vertices gathered on the main thread, four per quad, for VertexHelper.FillMesh.
    /// </summary>
    public class MeshBuffer
    {
        public List<Vector3> m_kVertices = new List<Vector3>();
        public List<Vector4> m_kUVs = new List<Vector4>();
        public List<Color> m_kColors = new List<Color>();

        public void AddVertex(Vector2 kPos, Vector4 kUV, Color kColor)
        {
            m_kVertices.Add(new Vector3(kPos.x, kPos.y, 0));
            m_kUVs.Add(kUV);
            m_kColors.Add(kColor);
        }

        public void Clear()
        {
            m_kVertices.Clear();
            m_kUVs.Clear();
            m_kColors.Clear();
        }
    }

    /// <summary>
    /// Hands a pooled buffer back to VertexHelper when the using block ends.
    /// </summary>
    public struct AutoReleaseMeshBuffer : IDisposable
    {
        public MeshBuffer target;

        public void Dispose()
        {
            if (target != null)
            {
                VertexHelper.ReleaseMeshBuffer(target);
                target = null;
            }
        }
    }

    public static class VertexHelper
    {
        private static Stack<MeshBuffer> s_kBufferPool = new Stack<MeshBuffer>();
        private static List<int> s_kIndices = new List<int>();

        public static AutoReleaseMeshBuffer GetAutoReleaseMeshBuffer()
        {
            MeshBuffer kBuffer = s_kBufferPool.Count > 0 ? s_kBufferPool.Pop() : new MeshBuffer();
            kBuffer.Clear();
            return new AutoReleaseMeshBuffer { target = kBuffer };
        }

        public static void ReleaseMeshBuffer(MeshBuffer kBuffer)
        {
            s_kBufferPool.Push(kBuffer);
        }

        /// <summary>
        /// Quad vertices v..v+3 become triangles (v, v+1, v+2) and (v+2, v+3, v), as in the job path.
        /// </summary>
        public static void FillMesh(MeshBuffer kBuffer, Mesh kMesh)
        {
            s_kIndices.Clear();
            for (int i = 0; i + 3 < kBuffer.m_kVertices.Count; i += 4)
            {
                s_kIndices.Add(i);
                s_kIndices.Add(i + 1);
                s_kIndices.Add(i + 2);
                s_kIndices.Add(i + 2);
                s_kIndices.Add(i + 3);
                s_kIndices.Add(i);
            }
            kMesh.SetVertices(kBuffer.m_kVertices);
            kMesh.SetUVs(0, kBuffer.m_kUVs);
            kMesh.SetColors(kBuffer.m_kColors);
            kMesh.SetIndices(s_kIndices, MeshTopology.Triangles, 0);
        }

        /// <summary>
        /// Drops the pooled buffers and the shared index list.
        /// </summary>
        public static void ReleaseStaticNativeDatas()
        {
            s_kBufferPool.Clear();
            s_kIndices.Clear();
        }
    }
}
