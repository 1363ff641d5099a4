/*
 * Battle enums: eight directions, selector shapes, and anchor points.
 */
using BlockNav;



namespace MiniSceneServer.Battle
{
    /// <summary>
    /// The eight directions run from 1 to 8 in order around the compass, so the opposite of d is
    /// ((d - 1 + 4) % 8) + 1. For example, Right 7 gives (6 + 4) % 8 + 1 = 3, which is Left.
    /// </summary>
    public enum Direction
    {
        Bottom = 1,
        BottomLeft = 2,
        Left = 3,
        TopLeft = 4,
        Top = 5,
        TopRight = 6,
        Right = 7,
        BottomRight = 8,
    }

    public enum SelectorType
    {
        Quad = 1,
        Rect = 2,
        Circle = 3,
    }

    public enum AnchorType
    {
        Top = 1,
        Bottom = 2,
        Center = 3
    }
}
