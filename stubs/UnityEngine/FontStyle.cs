// Stand-in for UnityEngine.FontStyle: the style of a font face.
namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
}
