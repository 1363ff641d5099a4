/// <summary>
/// The player window's Win32 handle, which the cursor manager sends its cursor to; 0 while there is
/// no window, and then no cursor image is loaded.
/// </summary>
public partial class Launcher
{
    public static nint m_hUnityWindow = 0;
}
