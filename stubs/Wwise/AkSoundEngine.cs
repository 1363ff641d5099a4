// Stand-in for Wwise's AkSoundEngine: no sound engine runs here, so no event starts (playing id 0).
using UnityEngine;

public static class AkSoundEngine
{
    public const uint AK_INVALID_PLAYING_ID = 0;

    public static uint PostEvent(string in_pszEventName, GameObject in_gameObjectID) => AK_INVALID_PLAYING_ID;

    public static void StopPlayingID(uint in_playingID) { }
    public static uint PostEvent(uint in_eventID, GameObject in_gameObjectID) => AK_INVALID_PLAYING_ID;
}
