namespace valrilix.libvlc.Core
{
   /// <summary>
   /// The player states of libvlc 3, numbered as the native library returns them.
   /// </summary>
   public enum libvlc_state_t
   {
      libvlc_NothingSpecial = 0,
      libvlc_Opening,
      libvlc_Buffering,
      libvlc_Playing,
      libvlc_Paused,
      libvlc_Stopped,
      libvlc_Ended,
      libvlc_Error
   }
}
