namespace valrilix.libvlc.Core
{
   /// <summary>
   /// Numbering is implicit from 0 and must match the native return values.
   /// </summary>
   public enum libvlc_media_parsed_status_t
   {
      libvlc_media_parsed_status_none,
      libvlc_media_parsed_status_pending,
      libvlc_media_parsed_status_done,
      libvlc_media_parsed_status_failed,
      libvlc_media_parsed_status_timeout
   }
}
