// Stand-in for EasyTouch Controls' ETCInput: the axes of the enabled controls by name; a transform set
// on an axis is the one that axis drives.
using System.Collections.Generic;
using UnityEngine;

public static class ETCInput
{
    static readonly Dictionary<string, ETCAxis> s_Axes = new Dictionary<string, ETCAxis>();

    internal static void RegisterAxis(ETCAxis axis)
    {
        if (!string.IsNullOrEmpty(axis.name))
            s_Axes[axis.name] = axis;
    }

    public static ETCAxis GetAxis(string axisName) => s_Axes.TryGetValue(axisName, out ETCAxis axis) ? axis : null;

    public static void SetAxisDirecTransform(string axisName, Transform transform)
    {
        ETCAxis axis = GetAxis(axisName);
        if (axis != null)
            axis.directTransform = transform;
        else
            Debug.LogWarning("ETCInput: no axis named " + axisName);
    }
}
