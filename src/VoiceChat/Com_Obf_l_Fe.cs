/*
 * Parameterless notification callback.
 */
using UnityEngine;

namespace VoiceChat
{
    public delegate void NotifyCallback();
}
