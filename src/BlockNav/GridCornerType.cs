namespace BlockNav
{
    /// <summary>
    /// None is the default, and the corners are listed clockwise from TopLeft.
    /// </summary>
    public enum GridCornerType
    {
        None,
        TopLeft,
        TopRight,
        BottomRight,
        BottomLeft,
        AdjacentToWall, // Special corner type for when we "think" that grid is cornered by walls, in order for when we want to scan for more walls in that "virtual" cells
    };
} // namespace BlockNav 
