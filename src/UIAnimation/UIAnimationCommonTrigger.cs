using UnityEngine;

namespace UIAnimation
{
    /// <summary>
    /// The node a common trigger animation is played on; the preview lists these with their trigger.
    /// </summary>
    public class UIAnimationCommonTrigger : MonoBehaviour
    {
    }
}
