// Stand-in for Cinemachine's CinemachineVirtualCamera (a data holder; no camera solving).
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
    }
}
