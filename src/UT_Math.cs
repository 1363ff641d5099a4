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
}
