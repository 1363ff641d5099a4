/// <summary>
/// Static class exposing TryPlayTimeLine; calling it has no effect.
/// </summary>
public static class LC_Util
{
    public static void TryPlayTimeLine()
    {

    }
}
