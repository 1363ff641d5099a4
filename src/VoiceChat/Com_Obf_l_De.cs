/*
 * Reports that the sound with the given id stopped.
 */
using UnityEngine;

namespace VoiceChat
{
    public delegate void SoundStoppedCallback(long sound_id);
}
