// Stand-in for UnityEngine.Rendering.CommandBuffer and the blend/cull enums: a draw is accepted and nothing is drawn.
namespace UnityEngine.Rendering
{
    public enum BlendMode
    {
        Zero = 0,
        One = 1,
        SrcAlpha = 5,
        OneMinusSrcAlpha = 10
    }

    public enum CullMode
    {
        Off = 0,
        Front = 1,
        Back = 2
    }

    public class CommandBuffer
    {
        public string name { get; set; }

        public void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material) { }
    }
}
