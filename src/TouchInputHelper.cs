/*
 * Touch source that reports real device touches when any exist, and otherwise two simulated
 * touches while simulation is on. SetSimulatedTouches turns simulation on and replaces both
 * touches; ClearSimulatedTouches turns it off. Callers that read TouchCount and GetTouch see
 * either source the same way.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class TouchInputHelper
{
    private static bool s_isSimulating = false;
    private static Touch? s_simulatedTouch1 = null;
    private static Touch? s_simulatedTouch2 = null;

    public static int TouchCount
    {
        get
        {
            if (Input.touchCount > 0)
                return Input.touchCount;

            // Simulation reports both touches or none, never one.
            if (s_isSimulating && s_simulatedTouch1.HasValue && s_simulatedTouch2.HasValue)
                return 2;

            return 0;
        }
    }

    public static Touch GetTouch(int index)
    {
        if (Input.touchCount > 0)
        {
            // The index goes straight to Input.GetTouch.
            return Input.GetTouch(index);
        }

        if (s_isSimulating)
        {
            if (index == 0 && s_simulatedTouch1.HasValue)
                return s_simulatedTouch1.Value;

            if (index == 1 && s_simulatedTouch2.HasValue)
                return s_simulatedTouch2.Value;
        }

        // Default touch for an index other than 0 or 1, or when nothing is simulated.
        return default(Touch);
    }

    public static void SetSimulatedTouches(Vector2 p1, Vector2 p2)
    {
        s_isSimulating = true;

        // Both touches are rebuilt on every call with phase Began and zero delta, so readers see a
        // fresh press each time.
        var touch1 = new Touch
        {
            fingerId = 0,
            position = p1,
            deltaPosition = Vector2.zero,
            deltaTime = Time.deltaTime,
            tapCount = 0,
            phase = TouchPhase.Began,
            pressure = 1f,
            maximumPossiblePressure = 1f,
            type = TouchType.Direct,
            altitudeAngle = 0f,
            azimuthAngle = 0f,
            radius = 1f,
            radiusVariance = 0f
        };

        var touch2 = new Touch
        {
            fingerId = 1,
            position = p2,
            deltaPosition = Vector2.zero,
            deltaTime = Time.deltaTime,
            tapCount = 0,
            phase = TouchPhase.Began,
            pressure = 1f,
            maximumPossiblePressure = 1f,
            type = TouchType.Direct,
            altitudeAngle = 0f,
            azimuthAngle = 0f,
            radius = 1f,
            radiusVariance = 0f
        };

        s_simulatedTouch1 = touch1;
        s_simulatedTouch2 = touch2;
    }

    public static void ClearSimulatedTouches()
    {
        s_isSimulating = false;
        s_simulatedTouch1 = null;
        s_simulatedTouch2 = null;
    }

    public static bool IsSimulating()
    {
        return s_isSimulating;
    }
}
