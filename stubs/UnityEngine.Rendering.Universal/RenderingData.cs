// Stand-in for URP's per-camera render data (UnityEngine.Rendering.Universal.RenderingData): blank; nothing is rendered.
namespace UnityEngine.Rendering.Universal
{
    public struct RenderingData
    {
    }
}
