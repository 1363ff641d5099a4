using UnityEngine.Profiling;

namespace Obf_j
{
    /// <summary>
    /// Profiler samples around the server's pack and send steps: begin names a sample, end closes
    /// the last one opened.
    /// </summary>
    internal static class Obf_Rd
    {
        public static void Obf_PkA(string name)
        {
            Profiler.BeginSample(name);
        }

        public static void Obf_qkA()
        {
            Profiler.EndSample();
        }
    }
}
