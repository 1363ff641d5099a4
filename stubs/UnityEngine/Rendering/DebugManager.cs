// Stand-in for the render pipelines' debug window (UnityEngine.Rendering.DebugManager): nothing is drawn, the switch is only kept.
namespace UnityEngine.Rendering
{
    public sealed class DebugManager
    {
        public static DebugManager instance { get; } = new DebugManager();

        public bool enableRuntimeUI { get; set; } = true;
    }
}
