// Stand-in for URP's per-camera frame data (UnityEngine.Rendering.Universal.RenderingData): passed by reference to render passes, holds nothing here.
namespace UnityEngine.Rendering.Universal
{
    public struct RenderingData
    {
    }
}
