// Stand-in for Unity UI's HorizontalLayoutGroup (lays out its children in a row; nothing is laid out here).
namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : MonoBehaviour
    {
    }
}
