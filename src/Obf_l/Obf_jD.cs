using System;
using System.Runtime.InteropServices;
using VoiceChat;

namespace Obf_l
{
	/// <summary>
	/// The audio-frame callbacks that the native audio control calls (see Obf_OD); the string of
	/// Obf_KD is the error message.
	/// </summary>
	public class Obf_jD
	{
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate void Obf_JD(IntPtr context, ref AudioFrame eventData);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate void Obf_kD(IntPtr context, ref AudioFrame eventData);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate void Obf_KD(IntPtr context, ref AudioFrame eventData, string message);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate void Obf_lD(IntPtr context, ref AudioFrame eventData);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate void Obf_LD(IntPtr context, ref AudioFrame eventData);
	}
}
