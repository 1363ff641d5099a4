// Stand-in for Cinemachine's CinemachineCore: the pipeline stages that a virtual camera's components sit in.
namespace Cinemachine
{
    public sealed class CinemachineCore
    {
        public enum Stage { Body, Aim, Noise, Finalize }
    }
}
