using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An asset of shared animation curves, read by index (UT_Utils.GetAnimationCurve).
/// </summary>
public class CU_AnimationCurvePoolsAsset : ScriptableObject
{
    public List<AnimationCurve> kAnimationCurve = new List<AnimationCurve>();
}
