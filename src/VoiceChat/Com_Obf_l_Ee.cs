/*
 * Reports a recording event with result, event id and file path.
 */
using UnityEngine;

namespace VoiceChat
{
    public delegate void RecordEventCallback(int result, int event_id, string file_path);
}
