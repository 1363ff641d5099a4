/*
 * Reports that the sound with the given id finished.
 */
using UnityEngine;

namespace VoiceChat
{
    public delegate void SoundFinishedCallback(long sound_id);
}
