using UnityEngine;

namespace UIAnimation
{
    /// <summary>
    /// Turns the Target's local rotation from InitialRotation_Angle to TargetRotation_Angle (Euler
    /// angles) over the tween.
    /// </summary>
    public class UIAnimatorRotation : UIAnimator
    {
        public Vector3 InitialRotation_Angle;
        public Vector3 TargetRotation_Angle;

        public UIAnimatorRotation() : base(1) { }

        protected override void Interpolate(params float[] args)
        {
            Target.transform.localEulerAngles = Vector3.Lerp(InitialRotation_Angle, TargetRotation_Angle, args[0]);
        }
    }
}
