// Stand-in for UnityEngine.Rendering.CommandBuffer: draw calls are recorded in order; nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public class CommandBuffer
    {
        public struct DrawMeshCall
        {
            public Mesh mesh;
            public Matrix4x4 matrix;
            public Material material;
        }

        public readonly List<DrawMeshCall> drawMeshCalls = new List<DrawMeshCall>();

        public void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material) =>
            drawMeshCalls.Add(new DrawMeshCall { mesh = mesh, matrix = matrix, material = material });
    }
}
