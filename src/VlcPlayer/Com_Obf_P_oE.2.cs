/*
 * Lock-step video callback that fills the plane pointer and returns a picture handle.
 */
using System;

namespace VlcPlayer
{
   public delegate IntPtr VideoLockCallback(IntPtr opaque, ref IntPtr planes);
}
