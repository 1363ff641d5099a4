// Stand-in for Unity UI's Image (a UI element showing a sprite; nothing is drawn).
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public enum Type { }
        public enum FillMethod { }
        public enum OriginHorizontal { }
        public enum OriginVertical { }
        public enum Origin90 { }
        public enum Origin180 { }
        public enum Origin360 { }

        public Sprite sprite { get; set; }

        // The project's build of UI: the colourfulness effect, switched on per element, and its amount.
        public bool m_IsOpenColorFulness;
        float m_ColorFulness = 1f;
        public void SetColorFulness(float colorful) => m_ColorFulness = colorful;

        // The game's build of UI adds a hook told which atlas an Image draws from; no sprite here
        // comes from an atlas, so it is kept and never called.
        static event System.Action<U2D.SpriteAtlas, Image> s_AtlasRegistered;

        public static void OnRegisterAtlasLoD(System.Action<U2D.SpriteAtlas, Image> callback) => s_AtlasRegistered += callback;

        // Marks the Image for a rebuild; nothing is drawn.
        public void SetAllDirty() { }
        // The material is the one set on the image, else the shared default UI material.
        static Material s_DefaultMaterial;
        Material m_Material;
        public Material defaultMaterial => s_DefaultMaterial ??= new Material();
        public Material material { get => m_Material ?? defaultMaterial; set => m_Material = value; }
    }
}
