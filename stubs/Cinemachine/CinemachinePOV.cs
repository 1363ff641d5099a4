// Stand-in for Cinemachine's CinemachinePOV: the Aim stage turned by user input (settings only).
namespace Cinemachine
{
    public class CinemachinePOV : CinemachineComponentBase
    {
        public override CinemachineCore.Stage Stage => CinemachineCore.Stage.Aim;
    }
}
