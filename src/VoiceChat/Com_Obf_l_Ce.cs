/*
 * Reports a sound's progress as its id, duration and processed milliseconds.
 */
using UnityEngine;

namespace VoiceChat
{
    public delegate void SoundProgressCallback(long sound_id, long duration_ms, long process_ms);
}
