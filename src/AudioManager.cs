using System.Collections.Generic;
using HappyEngine.Base;

/// <summary>
/// The game's sound front: posts Wwise events by name to the sound engine.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
    /// <summary>
    /// Returns the playing id, 0 when the sound engine did not start the event.
    /// </summary>
    public uint PostEvent(string eventName)
    {
        if (string.IsNullOrEmpty(eventName))
            return 0;
        uint playingId = AkSoundEngine.PostEvent(eventName, null);
        if (playingId != 0)
        {
            if (!m_kPlaying.TryGetValue(eventName, out var ids))
                m_kPlaying[eventName] = ids = new List<uint>();
            ids.Add(playingId);
        }
        return playingId;
    }

    // The playing ids of the events posted by name, so that StopEvent can stop them.
    private readonly Dictionary<string, List<uint>> m_kPlaying = new Dictionary<string, List<uint>>();

    /// <summary>
    /// Stops every sound that PostEvent started under this event name.
    /// </summary>
    public void StopEvent(string eventName)
    {
        if (eventName == null || !m_kPlaying.TryGetValue(eventName, out var ids))
            return;
        m_kPlaying.Remove(eventName);
        foreach (uint id in ids)
            AkSoundEngine.StopPlayingID(id);
    }

    /// <summary>
    /// Posts an event by id on the object at emitter; returns the playing id as above.
    /// </summary>
    public uint PostEvent(uint eventId, UnityEngine.Transform emitter)
    {
        return AkSoundEngine.PostEvent(eventId, emitter != null ? emitter.gameObject : null);
    }

    /// <summary>
    /// The listener's camera.
    /// </summary>
    public static UnityEngine.Camera m_kMainCamera;

    /// <summary>
    /// Language of the voice banks.
    /// </summary>
    public string m_kLanguage;

    public void SetLanguage(string language)
    {
        m_kLanguage = language;
    }

    // The sound engine renders on its own; there is no per-frame work for the front.
    public static void Update() { }
}
