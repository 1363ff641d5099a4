/*
 * Mirrors libvlc's native track record, so field order must stay as it is for marshalling.
 */
using System;
using valrilix.libvlc.Core;

namespace VlcPlayer
{
   public struct MediaTrack
   {
      public uint Codec;
      public uint OriginalFourcc;
      public int Id;
      public libvlc_track_type_t Type;
      public int Profile;
      public int Level;
      /// <summary>
      /// Points at details whose layout depends on Type, read as VideoTrack when Type is video.
      /// </summary>
      public IntPtr Track;
      public uint Bitrate;
      public IntPtr Language;
      public IntPtr Description;
   }
}
