// Stand-in for EasyTouch Controls' ETCAxis as the game's fork has it: one axis of a control, its value,
// dead zone (unmoveZoom, a fraction of the radius), inertia and the transform it drives.
using UnityEngine;

[System.Serializable]
public class ETCAxis
{
    public enum AxisState { None, Down, Press, Up, DownUp, DownDown, DownLeft, DownRight, PressUp, PressDown, PressLeft, PressRight }

    public string name;
    public bool enable = true;
    public float unmoveZoom;
    public bool isEnertia;
    public AxisState axisState;
    public float axisValue;
    public Transform directTransform;

    public ETCAxis(string axisName) => name = axisName;

    public void Reset()
    {
        axisValue = 0f;
        axisState = AxisState.None;
    }
}
