/*
 * Names the colour components a picker can edit: the RGBA channels, and hue, saturation and value.
 */
using UnityEngine.Events;


namespace UnityEngine.UI.Extensions.ColorPicker
{
    public enum ColorValues
    {
        R,
        G,
        B,
        A,
        Hue,
        Saturation,
        Value
    }
}
