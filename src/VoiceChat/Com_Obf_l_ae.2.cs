/*
 * Parameterless callback for a dropped room connection.
 */
using UnityEngine;

namespace VoiceChat
{
    public delegate void RoomDisconnectedCallback();
}
