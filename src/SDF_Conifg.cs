/*
 * Serializable settings for signed-distance-field text effects: a named config that holds one
 * outline setting (color, thickness, dilate) and one underlay setting (color, offset, dilate,
 * softness).
 */
using System;
using UnityEngine;

[Serializable]
public class SDF_OutLine
{
    [SerializeField]
    public Color color;
    [SerializeField]
    public float thickness;
    [SerializeField]
    public float dilate;
}


[Serializable]
public class SDF_Underlay
{
    [SerializeField]
    public Color color;
    [SerializeField]
    public float offsetX;
    [SerializeField]
    public float offsetY;
    [SerializeField]
    public float dilate;
    [SerializeField]
    public float softness;
}

[Serializable]
public class SDF_Conifg
{
    [SerializeField]
    public string cfgName;
    [SerializeField]
    public SDF_OutLine outline;

    [SerializeField]
    public SDF_Underlay underlay;

    /// <summary>
    /// Creates both sub-settings up front, so a config built in code never has a null outline or
    /// underlay.
    /// </summary>
    public SDF_Conifg()
    {
        outline = new SDF_OutLine();
        underlay = new SDF_Underlay();
    }
}
