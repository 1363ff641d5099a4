/*
 * Reports leaving a room with a result code and error text.
 */
using UnityEngine;

namespace VoiceChat
{
    public delegate void RoomExitCallback(int result, string error_info);
}
