using UnityEngine;

/// <summary>
/// A red-dot badge on a UI element (Lua's UIRedDot component). Only its type enum is named in the
/// code.
/// </summary>
public class UIRedDot : MonoBehaviour
{
    public enum RedDotTypeEnum { }
}
