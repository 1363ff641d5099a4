/*
 * Unlock-step video callback that gets the opaque pointer, the picture and the plane pointer by
 * reference.
 */
using System;

namespace VlcPlayer
{
    public delegate void VideoUnlockCallback(IntPtr opaque, IntPtr picture, ref IntPtr planes);
}
