using UnityEngine;

namespace UIAnimation
{
    /// <summary>
    /// A UI movement animation's end points: where it starts and where it goes.
    /// </summary>
    public class UIAnimatorMovement : MonoBehaviour
    {
        public Vector3 InitialPosition;
        public Vector3 TargetPosition;
    }
}
