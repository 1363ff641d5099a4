using System;

/// <summary>
/// The window's screen parameters: the native handle of the game window (zero where the player
/// has no native window) and the event raised when the resolution changes.
/// </summary>
public static class ScreenParametersManager
{
    public static IntPtr DefaultDisplayHandle = IntPtr.Zero;

    public static Action onScreenResolutionChanged;
}
