// Stand-in for Unity UI's RawImage (a UI element showing a texture; nothing is drawn).
namespace UnityEngine.UI
{
    public class RawImage : MonoBehaviour
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        // The project's build of UI: the colourfulness effect, switched on per element, and its amount.
        public bool m_IsOpenColorFulness;
        float m_ColorFulness = 1f;
        public void SetColorFulness(float colorful) => m_ColorFulness = colorful;

        // The program's hooks for images that load their own texture: load by name (returns the load's
        // id), unload by id, and subscribe/unsubscribe to quality changes.
        public static System.Func<string, System.Action<Object>, long> LoadUObjectAsyncDelegate;
        public static System.Action<long> UnloadUObjectDelegate;
        public static System.Func<System.Action<object>, object> RegisterQualityChangeDelegate;
        public static System.Action<object> UnregisterEventQualityDelegate;
        public static System.Action<RawImage, Texture> ExtensionsSetTextureDelegate;
    }
}
