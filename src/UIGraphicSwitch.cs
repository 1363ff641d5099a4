using System;

/// <summary>
/// Hooks of the UI graphics: Translate turns a text id into the text of the current language.
/// </summary>
public static class UIGraphicSwitch
{
    public static Func<long, string> Translate;
}
