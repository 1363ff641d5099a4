/*
 * Display-step video callback that gets the opaque pointer and the picture to show.
 */
using System;

namespace VlcPlayer
{
   public delegate void VideoDisplayCallback(IntPtr opaque, IntPtr picture);
}
