// Stand-in for Cinemachine's CinemachineHardLookAt: the Aim stage that looks straight at the target (settings only).
namespace Cinemachine
{
    public class CinemachineHardLookAt : CinemachineComponentBase
    {
        public override CinemachineCore.Stage Stage => CinemachineCore.Stage.Aim;
    }
}
