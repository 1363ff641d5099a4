/*
 * Cdecl callback that native code calls with its instance pointer, event type and data.
 */
using UnityEngine;
using System.Runtime.InteropServices;

namespace VoiceChat
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void NativeEventCallback(System.IntPtr nativeInstance, int event_type, string data);
}
