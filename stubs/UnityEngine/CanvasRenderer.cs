// Stand-in for UnityEngine.CanvasRenderer: keeps the mesh and material a UI graphic hands it (nothing is drawn).
namespace UnityEngine
{
    public sealed class CanvasRenderer : Component
    {
        Mesh m_Mesh;
        Material m_Material;

        public void SetMesh(Mesh mesh) => m_Mesh = mesh;
        public Mesh GetMesh() => m_Mesh;
        public void SetMaterial(Material material, Texture texture) => m_Material = material;
        public Material GetMaterial() => m_Material;
    }
}
