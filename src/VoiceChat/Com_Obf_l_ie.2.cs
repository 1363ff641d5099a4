/*
 * Reports file playback with a result code and path.
 */
using UnityEngine;

namespace VoiceChat
{
    public delegate void PlayFileCallback(int code, string filepath);
}
