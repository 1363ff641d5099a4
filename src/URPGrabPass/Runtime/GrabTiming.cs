/*
 * Chooses whether the grab happens after opaque or after transparent rendering.
 */
namespace URPGrabPass.Runtime
{
    public enum GrabTiming
    {
        AfterOpaques,
        AfterTransparents
    }
}
