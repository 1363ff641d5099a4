/*
 * Reports that the sound with the given id started.
 */
using UnityEngine;

namespace VoiceChat
{
    public delegate void SoundStartedCallback(long sound_id);
}
