/// <summary>
/// A mirrored UI image. Only its mirror-type enum is named in the code.
/// </summary>
public class MirrorImage
{
    public enum MirrorType { }
}
