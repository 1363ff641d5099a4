/*
 * Reports a recording result, with is_finish marshalled as a one-byte bool.
 */
using UnityEngine;
using System.Runtime.InteropServices;

namespace VoiceChat
{
    public delegate void RecordFinishedCallback(int result, long sound_id, [MarshalAs(UnmanagedType.U1)]bool is_finish, string file_path);
}
