using RoSceneSpace;

namespace Obf_c
{
    /// <summary>
    /// Hands the scene-space library's log lines to the engine's log.
    /// </summary>
    public class Obf_pc : ISpaceLogger
    {
        public void Debug(string msg)
        {
            UnityEngine.Debug.Log(msg);
        }

        public void Warn(string msg)
        {
            UnityEngine.Debug.LogWarning(msg);
        }

        public void Error(string msg)
        {
            UnityEngine.Debug.LogError(msg);
        }
    }
}
