// Stand-in for UnityEngine.EventSystems.RaycastResult: a UI element under a screen point.
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public float distance { get; set; }
        public Vector2 screenPosition { get; set; }
    }
}
