/*
 * Reports a room result code with error text.
 */
using UnityEngine;

namespace VoiceChat
{
    public delegate void RoomResultCallback(int result, string error_info);
}
