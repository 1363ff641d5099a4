/*
 * P/Invoke bindings into native libvlc. An instance from NewInstance yields media through
 * NewMediaFromPath or NewMediaFromLocation, a player from NewMediaPlayer takes media through
 * SetMedia, and each handle is freed by its matching Release call. Video format and callbacks are
 * set on the player before Play.
 */
using System;
using System.Runtime.InteropServices;
using valrilix.libvlc.Core;

namespace VlcPlayer
{
   public static class LibVlcNative
   {
      /// <summary>
      /// Returns a pointer to a version string that libvlc owns, so read it with Marshal and do not
      /// free it.
      /// </summary>
      [DllImport("libvlc", EntryPoint = "libvlc_get_version")]    
      internal static extern IntPtr GetVersion();

      /// <summary>
      /// Returns the last error text for the calling thread, or a zero pointer when none is set,
      /// and ClearError resets it.
      /// </summary>
      [DllImport("libvlc", EntryPoint = "libvlc_errmsg")]
      internal static extern IntPtr GetErrorMessage();

      [DllImport("libvlc", EntryPoint = "libvlc_clearerr")]
      internal static extern void ClearError();

      /// <summary>
      /// argc must equal argv.Length, since native code reads exactly argc strings, and a zero
      /// result means creation failed.
      /// </summary>
      [DllImport("libvlc", EntryPoint = "libvlc_new")]
      internal static extern IntPtr NewInstance(int argc,params string[] argv);

      [DllImport("libvlc", EntryPoint = "libvlc_release")]
      internal static extern void ReleaseInstance(IntPtr libVLC);

      /// <summary>
      /// Returns the track count and points trackList at that many MediaTrack pointers; until the
      /// media is parsed the count can be 0.
      /// </summary>
      [DllImport("libvlc", EntryPoint = "libvlc_media_tracks_get")]
      internal static extern int GetMediaTracks(IntPtr p_md,out IntPtr trackList);

      /// <summary>
      /// Frees the array from GetMediaTracks, and needs the same count that call returned.
      /// </summary>
      [DllImport("libvlc", EntryPoint = "libvlc_media_tracks_release")]
      internal static extern void ReleaseMediaTracks(IntPtr p_md,int n);

      [DllImport("libvlc", EntryPoint = "libvlc_media_player_new")]
      internal static extern IntPtr NewMediaPlayer(IntPtr p_md);

      [DllImport("libvlc", EntryPoint = "libvlc_media_new_path")]
      internal static extern IntPtr NewMediaFromPath(IntPtr p_instance, string psz_path);

      [DllImport("libvlc", EntryPoint = "libvlc_media_new_location")]
      internal static extern IntPtr NewMediaFromLocation(IntPtr p_instance, string psz_mrl);

      [DllImport("libvlc", EntryPoint = "libvlc_media_player_get_state")]
      internal static extern libvlc_state_t GetPlayerState(IntPtr p_md);

      [DllImport("libvlc", EntryPoint = "libvlc_media_player_pause")]
      internal static extern void Pause(IntPtr p_mi);

      [DllImport("libvlc", EntryPoint = "libvlc_media_player_play")]
      internal static extern int Play(IntPtr p_mi);

      /// <summary>
      /// Duration in milliseconds, which is -1 while unknown, for example before parsing; GetTime
      /// and GetLength also use milliseconds.
      /// </summary>
      [DllImport("libvlc", EntryPoint = "libvlc_media_get_duration")]
      internal static extern long GetMediaDuration(IntPtr p_md);

      [DllImport("libvlc", EntryPoint = "libvlc_media_player_get_time")]
      internal static extern long GetTime(IntPtr p_md);

      [DllImport("libvlc", EntryPoint = "libvlc_media_player_release")]
      internal static extern void ReleaseMediaPlayer(IntPtr p_mi);

      [DllImport("libvlc", EntryPoint = "libvlc_media_release")]
      internal static extern void ReleaseMedia(IntPtr p_md);

      /// <summary>
      /// The player keeps its own reference, so the caller may release its media handle afterwards.
      /// </summary>
      [DllImport("libvlc", EntryPoint = "libvlc_media_player_set_media")]
      internal static extern void SetMedia(IntPtr p_mi, IntPtr p_md);

      [DllImport("libvlc", EntryPoint = "libvlc_media_player_stop")]
      internal static extern void Stop(IntPtr p_mi);

      /// <summary>
      /// Set before Play; the pitch is bytes per row, so 1280 pixels of a four-byte chroma gives
      /// 5120.
      /// </summary>
      [DllImport("libvlc", EntryPoint = "libvlc_video_set_format")]
      internal static extern void SetVideoFormat(IntPtr p_mi, string psz_chroma, uint i_width, uint i_height, uint i_pitch);

      /// <summary>
      /// Each frame libvlc calls these in lock, unlock, display order on its own threads, so keep
      /// the delegate objects referenced while the player lives or the collector may free them.
      /// </summary>
      [DllImport("libvlc", EntryPoint = "libvlc_video_set_callbacks")]
      internal static extern void SetVideoCallbacks(IntPtr p_mi, VideoLockCallback open, VideoUnlockCallback display, VideoDisplayCallback close, IntPtr opaque);

      [DllImport("libvlc", EntryPoint = "libvlc_media_player_is_playing")]
      internal static extern bool IsPlaying(IntPtr p_mi);

      /// <summary>
      /// Nonzero pauses and 0 resumes, while Pause toggles.
      /// </summary>
      [DllImport("libvlc", EntryPoint = "libvlc_media_player_set_pause")]
      internal static extern void SetPause(IntPtr p_mi, int do_pause);

      [DllImport("libvlc", EntryPoint = "libvlc_media_player_set_time")]
      internal static extern int SetTime(IntPtr p_mi, long i_time);

      [DllImport("libvlc", EntryPoint = "libvlc_media_player_set_rate")]
      internal static extern void SetRate(IntPtr p_mi, float f_rate);

      /// <summary>
      /// Position is a 0 to 1 fraction of the length, so 0.25 of a 200000 ms item is 50000 ms.
      /// </summary>
      [DllImport("libvlc", EntryPoint = "libvlc_media_player_get_position")]
      internal static extern float GetPosition(IntPtr p_mi);

      [DllImport("libvlc", EntryPoint = "libvlc_media_player_set_position")]
      internal static extern int SetPosition(IntPtr p_mi, float f_pos);

      /// <summary>
      /// SetTime and SetPosition have no effect unless this is true.
      /// </summary>
      [DllImport("libvlc", EntryPoint = "libvlc_media_player_is_seekable")]
      internal static extern bool IsSeekable(IntPtr p_mi);

      [DllImport("libvlc", EntryPoint = "libvlc_media_player_get_length")]
      internal static extern long GetLength(IntPtr p_mi);

      /// <summary>
      /// Get current software audio volume.
      /// </summary>
      /// <param name="p_mi">media player</param>
      /// <see cref="http://www.videolan.org/developers/vlc/doc/doxygen/html/group__libvlc__media__player.html#ga68a454d269407993a70c6da6700d152e"/>
      /// <returns></returns>
      [DllImport("libvlc", EntryPoint = "libvlc_audio_get_volume")]
      internal static extern int GetVolume(IntPtr p_mi);

      /// <summary>
      /// Volume is a percentage where 100 is nominal, and the call returns 0 on success or -1 on
      /// failure.
      /// </summary>
      [DllImport("libvlc", EntryPoint = "libvlc_audio_set_volume")]
      internal static extern int SetVolume(IntPtr p_mi, int volume);

      [DllImport("libvlc", EntryPoint = "libvlc_audio_set_mute")]
      internal static extern int SetMute(IntPtr p_mi, int mute);

      [DllImport("libvlc", EntryPoint = "libvlc_audio_get_mute")]
      internal static extern int GetMute(IntPtr p_mi);

      /// <summary>
      /// Options take libvlc's colon form, such as ":network-caching=300", and are added before the
      /// media plays.
      /// </summary>
      [DllImport("libvlc", EntryPoint = "libvlc_media_add_option")]
      internal static extern void AddMediaOption(IntPtr p_md, string psz_options);

      /// <summary>
      /// Returns at once, so poll GetParsedStatus until it leaves 0 before reading tracks or
      /// duration.
      /// </summary>
      [DllImport("libvlc", EntryPoint = "libvlc_media_parse_async")]
      internal static extern void ParseMediaAsync(IntPtr p_md);

      [DllImport("libvlc", EntryPoint = "libvlc_media_get_parsed_status")]
      internal static extern libvlc_media_parsed_status_t GetParsedStatus(IntPtr p_md);
    }
}
