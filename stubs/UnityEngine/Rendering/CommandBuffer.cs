// Stand-in for UnityEngine.Rendering.CommandBuffer and the cull enum: draw calls are recorded in order; nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public enum CullMode
    {
        Off = 0,
        Front = 1,
        Back = 2
    }

    public class CommandBuffer
    {
        public struct DrawMeshCall
        {
            public Mesh mesh;
            public Matrix4x4 matrix;
            public Material material;
        }

        public string name { get; set; }

        public readonly List<DrawMeshCall> drawMeshCalls = new List<DrawMeshCall>();

        public void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material) =>
            drawMeshCalls.Add(new DrawMeshCall { mesh = mesh, matrix = matrix, material = material });
    }
}
