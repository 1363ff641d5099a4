// Stand-in for UnityEngine.Canvas: its sorting settings and the per-frame canvas update (nothing is drawn).
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }
        public Camera worldCamera { get; set; }

        // Raised once a frame after LateUpdate (and by ForceUpdateCanvases): UI graphics rebuild here.
        public delegate void WillRenderCanvases();
        public static event WillRenderCanvases willRenderCanvases;
        public static void ForceUpdateCanvases() => willRenderCanvases?.Invoke();
    }
}
