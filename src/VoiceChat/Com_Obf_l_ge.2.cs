/*
 * Reports a finished recording with a result code and file path.
 */
using UnityEngine;

namespace VoiceChat
{
    public delegate void RecordCompleteCallback(int code, string filepath);
}
