// Stand-in for Cinemachine's CinemachineStoryboard: the overlay's alpha on a virtual camera (nothing is drawn).
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineStoryboard : MonoBehaviour
    {
        public float m_Alpha = 1f;
    }
}
