using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle curves asset (battlecurvepools.asset): curves by index, each with its name.
/// </summary>
public class UT_BattleCurvePoolAsset : ScriptableObject
{
    public List<AnimationCurve> kCurves = new List<AnimationCurve>();
    public List<string> kCurveNames = new List<string>();

    /// <summary>
    /// Name to index; a later curve with a name already seen does not replace the first.
    /// </summary>
    public Dictionary<string, int> BuildIdxMap()
    {
        var map = new Dictionary<string, int>(kCurveNames.Count);
        for (int i = 0; i < kCurveNames.Count && i < kCurves.Count; i++)
        {
            if (!string.IsNullOrEmpty(kCurveNames[i]) && !map.ContainsKey(kCurveNames[i]))
                map.Add(kCurveNames[i], i);
        }
        return map;
    }
}
