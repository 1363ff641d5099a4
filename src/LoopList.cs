using UnityEngine;

/// <summary>
/// A looping list of a scroll view. Only its layout enums are named by the array accessors.
/// </summary>
public class LoopList : MonoBehaviour
{
    public enum EDirection { }
    public enum EAlign { }
}
