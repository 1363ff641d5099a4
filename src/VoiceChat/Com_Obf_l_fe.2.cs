/*
 * Reports an event with type, subtype and string data.
 */
using UnityEngine;

namespace VoiceChat
{
    public delegate void EventNotifyCallback(int type, int subType, string data);
}
