// Stand-in for UnityEngine.Canvas: its sorting settings (nothing is drawn).
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }
    }
}
