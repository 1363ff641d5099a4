// Stand-in for Cinemachine's CinemachineComponentBase: a stage component of a virtual camera's pipeline (settings only; nothing is solved).
using UnityEngine;

namespace Cinemachine
{
    public abstract class CinemachineComponentBase : MonoBehaviour
    {
        public abstract CinemachineCore.Stage Stage { get; }
    }
}
