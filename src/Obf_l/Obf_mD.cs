/*
 * Declares platform-invoke bindings into the native gmesdk library for effect playback, recording,
 * voice and karaoke types, and further effect calls exported under table names. Each binding uses
 * the C calling convention and takes the native context pointer first. The native int result comes
 * back without translation, so error checking is left to the caller. No managed state is kept;
 * every method is a direct native call.
 */
using System;
using System.Runtime.InteropServices;
using GME;

namespace Obf_l
{
	/// <summary>
	/// Native bindings for the audio-effect calls of the gmesdk library. Each takes the native
	/// context pointer first and returns the SDK's int result code. Calls whose SDK name is not
	/// known from the wrapper are exported under their table name.
	/// </summary>
	public class Obf_mD
	{
		/// <summary>
		/// float and int arguments are passed by value, with no managed range checks.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_EffectCall_XLA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_XLA(IntPtr p0, int id, float value);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_EffectCall_VLA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_VLA(IntPtr p0, int id, int value);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_EffectCall_wLA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_wLA(IntPtr p0, int value);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_EffectCall_WLA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_WLA(IntPtr p0, int id, int value);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_EffectCall_xLA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_xLA(IntPtr p0, int value);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_EffectCall_yLA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_yLA(IntPtr p0, int value);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_EffectCall_YLA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_YLA(IntPtr p0, int value);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_EffectCall_vLA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_vLA(IntPtr p0, int value);

		/// <summary>
		/// filePath is marshalled as a null-terminated narrow string that exists only for the call.
		/// Native code has to copy it if it keeps it.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_PlayEffect", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_SLA(IntPtr p0, int id, [MarshalAs(UnmanagedType.LPStr)] string filePath, int loop);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_EffectCall_TLA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_TLA(IntPtr p0, int value);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_EffectCall_uLA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_uLA(IntPtr p0, int value);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_EffectCall_tLA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_tLA(IntPtr p0, int value);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_EffectCall_zLA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_zLA(IntPtr p0, int id, int value);

		/// <summary>
		/// enabled is a bool marshalled by default as a four-byte integer: 0 for false, 1 for true.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_EffectCall_ZLA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_ZLA(IntPtr p0, int id, bool enabled);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_EffectCall_amA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_amA(IntPtr p0, int id, bool enabled);

		/// <summary>
		/// The file path is converted the same way, and content is passed as a raw int.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_StartRecord", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_BmA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string filePath, int content);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_StopRecord", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_cmA(IntPtr p0);

		/// <summary>
		/// The enum crosses as its underlying integer value, so the managed and native numbering
		/// must agree.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_SetVoiceType", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_AmA(IntPtr p0, ITMG_VOICE_TYPE voiceType);

		/// <summary>
		/// The karaoke enum follows the same rule: its integer value reaches native code unchanged.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_SetKaraokeType", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_bmA(IntPtr p0, ITMG_KARAOKE_TYPE karaokeType);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_EffectCall_ULA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_ULA(IntPtr p0, int value);

		/// <summary>
		/// The string value is marshalled as a null-terminated narrow string and released after the
		/// call returns.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_EffectCall_CmA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_CmA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string value);

		/// <summary>
		/// Takes only the context pointer and returns the native result code.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_EffectCall_dmA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_dmA(IntPtr p0);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_EffectCall_DmA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_DmA(IntPtr p0, int value);
	}
}
