namespace valrilix.libvlc.Core
{
   /// <summary>
   /// The values libvlc 3 returns: 0 until a parse has ended (so none and pending are both 0),
   /// then skipped 1, failed 2, timeout 3 or done 4.
   /// </summary>
   public enum libvlc_media_parsed_status_t
   {
      libvlc_media_parsed_status_none = 0,
      libvlc_media_parsed_status_pending = 0,
      libvlc_media_parsed_status_done = 4,
      libvlc_media_parsed_status_failed = 2,
      libvlc_media_parsed_status_timeout = 3
   }
}
