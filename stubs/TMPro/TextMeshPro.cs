// Stand-in for TextMesh Pro's world-space text component (nothing is drawn).
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
    }
}
