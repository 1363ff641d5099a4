using HappyEngine.Base;
using UnityEngine;

/// <summary>
/// The game's Wwise front for audio-input events: a source whose samples the game supplies
/// through callbacks while the event plays.
/// </summary>
public class AD_WwiseManager : Singleton<AD_WwiseManager>
{
    /// <summary>
    /// Returns the playing id, 0 when the sound engine did not start the event.
    /// </summary>
    public uint PostAudioInputEvent(string eventName, GameObject target, AkAudioInputManager.AudioSamplesDelegate onSamples, AkAudioInputManager.AudioFormatDelegate onFormat)
    {
        if (string.IsNullOrEmpty(eventName))
            return AkSoundEngine.AK_INVALID_PLAYING_ID;
        return AkAudioInputManager.PostAudioInputEvent(eventName, target, onSamples, onFormat);
    }

    public void StopAudioInputEvent(uint playingId)
    {
        if (playingId != AkSoundEngine.AK_INVALID_PLAYING_ID)
            AkSoundEngine.StopPlayingID(playingId);
    }
}
