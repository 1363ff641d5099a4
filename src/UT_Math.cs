using System.Globalization;

public static class UT_Math
{
    /// <summary>
    /// The whole part of a number written in text; a fraction is dropped ("3.7" gives 3) and text
    /// that is not a number gives 0.
    /// </summary>
    public static int ParseInt(string text)
    {
        if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value))
            return value;
        if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
            return (int)number;
        return 0;
    }

    /// <summary>
    /// Frame-rate independent damping: the part of value covered in deltaTime when only the share
    /// remain of it is left after 1 / speed seconds; Damp(1, 2, 1 / 30, 0.001) is about 0.37.
    /// </summary>
    public static float Damp(float value, float speed, float deltaTime, float remain)
    {
        return value * (1f - (float)System.Math.Pow(remain, speed * deltaTime));
    }

    /// <summary>
    /// The point at t (0..1) of the quadratic Bezier curve from p0 to p2 pulled towards p1.
    /// </summary>
    public static UnityEngine.Vector3 CalculateBezierPoint(float t, UnityEngine.Vector3 p0, UnityEngine.Vector3 p1, UnityEngine.Vector3 p2)
    {
        float u = 1f - t;
        return u * u * p0 + 2f * u * t * p1 + t * t * p2;
    }

    /// <summary>
    /// The point at t (0..1) of the cubic Bezier curve from p0 to p3 with control points p1, p2.
    /// </summary>
    public static UnityEngine.Vector3 CalculateBezierPoint(float t, UnityEngine.Vector3 p0, UnityEngine.Vector3 p1, UnityEngine.Vector3 p2, UnityEngine.Vector3 p3)
    {
        float u = 1f - t;
        return u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3;
    }
}
