/*
 * Describes one PCM audio buffer: data pointer, length, sample rate, channel count, timestamp and
 * bits type.
 */
using UnityEngine;

namespace VoiceChat
{
    public struct AudioFrame
    {
        public System.IntPtr Data;
        public uint Length;
        public uint SampleRate;
        public uint Channels;
        public ulong Timestamp;    
        public GME.ITMG_PCM_BITS_TYPE BitsType;         
    }
}
