// Stand-in for UnityEngine.CanvasGroup: the group's alpha is kept (nothing is drawn).
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}
