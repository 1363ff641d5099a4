// Stand-in for UnityEngine.CanvasGroup: the alpha of a group of UI elements (nothing is drawn).
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}
