// Stand-in for URP's CameraRenderType: a base camera, or an overlay drawn in a base camera's stack.
namespace UnityEngine.Rendering.Universal
{
    public enum CameraRenderType { Base, Overlay }
}
