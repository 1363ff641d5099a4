using UnityEngine;

/// <summary>
/// A looping grid layout of a scroll view (Lua's LoopGridLayoutGroup component). Only its enums and
/// the callback types that Lua functions are bridged to are named in the code.
/// </summary>
public class LoopGridLayoutGroup : MonoBehaviour
{
    public enum Axis { }
    public enum Constraint { }
    public enum Corner { }

    public delegate void ScrollChangeDelegate();
    public delegate void CreateChildDelegate(int index, int count);
    public delegate void DeleteChildDelegate(int index, int count);
    public delegate void UpdateChildDelegate(int index, int row, int column, int count);
}
