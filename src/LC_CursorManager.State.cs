/// <summary>
/// The cursor state that MyInput, the cursor tags and Lua read and set.
/// </summary>
public partial class LC_CursorManager
{
    /// <summary>
    /// True while the mouse drags the camera or holds to move.
    /// </summary>
    public bool m_isMouseDraging = false;

    /// <summary>
    /// True while an in-game browser is shown; losing focus then hides the cursor.
    /// </summary>
    [LuaExportWhiteList()] public bool m_isBrowserShow = false;

    /// <summary>
    /// When false the mouse neither zooms nor operates the world.
    /// </summary>
    [LuaExportWhiteList()] public bool m_bCanMouseOp = true;

    /// <summary>
    /// True while the pointer is over a UI element that carries a cursor tag.
    /// </summary>
    public bool m_bIsInUIZone = false;

    /// <summary>
    /// True while the pointer is over a road part; closing its cursor tag restores the normal cursor.
    /// </summary>
    [LuaExportWhiteList()] public bool m_bIsInRoadPart = false;

    /// <summary>
    /// True while the cursor is handed back to the system.
    /// </summary>
    public bool m_isEditorState => m_bInEditor;
}
