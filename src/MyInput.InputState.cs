using UnityEngine;

/// <summary>
/// The input state that other components and Lua set on MyInput: the input mode the cursor follows,
/// the aiming and mouse-gesture flags, and the attached cursor's position source.
/// </summary>
public partial class MyInput
{
    public enum InputMode
    {
        Normal = 0,
        /// <summary>
        /// Only the UI takes input; the cursor is handed back to the system.
        /// </summary>
        UIOnly = 1,
    }

    public static int m_iInputMode = (int)InputMode.Normal;

    /// <summary>
    /// True while a skill is being aimed (SkillInputManager sets it).
    /// </summary>
    public static bool m_VerticalInit = false;

    /// <summary>
    /// True while the right button drags over the joystick, which leaves the drag to mouse gestures.
    /// </summary>
    public static bool m_mouseGestures = false;

    /// <summary>
    /// The UI position the attached cursor node follows when Mo_bIsMobile is set; otherwise it follows
    /// the mouse.
    /// </summary>
    public static Vector2 Mo_v2fPosition = Vector2.zero;

    public static bool Mo_bIsMobile = false;

    /// <summary>
    /// The current map instance's type; type 3 keeps the cursor when a road-part cursor tag closes.
    /// </summary>
    public static int Mo_iMapInstanceType = 0;
}
