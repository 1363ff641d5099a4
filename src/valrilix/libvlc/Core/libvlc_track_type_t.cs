/*
 * libvlc track types, where the members after unknown (-1) count up from 0 as audio, video and
 * text.
 */
namespace valrilix.libvlc.Core
{
   public enum libvlc_track_type_t
   {
      libvlc_track_unknown = -1,

      libvlc_track_audio,
      libvlc_track_video,
      libvlc_track_text
   }
}
