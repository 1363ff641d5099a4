// Stand-in for UnityEngine.Font (a font asset; nothing is rasterised).
namespace UnityEngine
{
    public class Font : Object
    {
    }
}
