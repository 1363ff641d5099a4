/*
 * Reports a new room type as an integer.
 */
using UnityEngine;

namespace VoiceChat
{
    public delegate void RoomTypeChangedCallback(int roomtype);
}
