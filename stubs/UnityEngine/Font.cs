// Stand-in for UnityEngine.Font (a font asset; nothing is rasterised).
namespace UnityEngine
{
    public class Font : Object
    {
        // Raised when a dynamic font's glyph texture is rebuilt; nothing is rasterised here, so never.
        public static event System.Action<Font> textureRebuilt;
    }
}
