/*
 * HUD export enums: graphic kinds, nine pivot positions with Center at 0, and node types.
 * GraphicType and HUDNodeType give different numbers to some shared names. For example, Text is 0
 * in one and 2 in the other, so casting GraphicType.Text to HUDNodeType yields Graphic.
 */
using UnityEngine;

namespace HUDUber
{
    public enum GraphicType
    {
        Text = 0,
        Image = 1,
        Panel = 2,
        Layout = 3,
    }

    public enum enum_PivotType
    {
        Center = 0,
        TopLeft = 1,
        TopMid = 2,
        TopRight = 3,
        MidLeft = 4,
        MidRight = 5,
        BottomLeft = 6,
        BottomMid = 7,
        BottomRight = 8,
    }
}

namespace HUDUber.Runtime.Src.ExportData
{
    public enum HUDNodeType
    {
        Graphic = 0,
        Image = 1,
        Text = 2,
        Layout = 3,
        Panel = 4,
    }
}
