// Stand-in for Unity UI's Image (a UI element showing a sprite; nothing is drawn).
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }

        // The material is the one set on the image, else the shared default UI material.
        static Material s_DefaultMaterial;
        Material m_Material;
        public Material defaultMaterial => s_DefaultMaterial ??= new Material();
        public Material material { get => m_Material ?? defaultMaterial; set => m_Material = value; }
    }
}
