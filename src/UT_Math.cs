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
}
