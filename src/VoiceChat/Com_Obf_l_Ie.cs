/*
 * Returns speech-to-text output with code, file id and result text.
 */
using UnityEngine;

namespace VoiceChat
{
    public delegate void SpeechToTextCallback(int code, string fileid, string result);
}
