/// <summary>
/// Font size mapping of UI text. Only its mode enum is named in the code.
/// </summary>
public class FontSizeMapping
{
    public enum Mode { }
}
