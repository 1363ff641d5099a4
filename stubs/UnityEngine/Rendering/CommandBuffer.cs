// Stand-in for UnityEngine.Rendering.CommandBuffer: a named list of render commands; nothing is rendered.
namespace UnityEngine.Rendering
{
    public class CommandBuffer
    {
        public string name { get; set; }
    }
}
