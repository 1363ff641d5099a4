// Stand-in for Cinemachine's CinemachineCameraOffset: an extension that shifts the camera by an offset (settings only).
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineCameraOffset : MonoBehaviour
    {
        public Vector3 m_Offset = Vector3.zero;
    }
}
