/*
 * Declares platform-invoke bindings into the native gmesdk library for audio device switches, send
 * and receive switches, mic and speaker volumes, a per-openId block list, device enumeration and
 * selection, audio routing and audio-frame calls. Every binding uses the C calling convention and
 * takes the native context pointer as its first argument. The int results are handed back
 * unchanged for the caller to check. The one managed method, Obf_sLA, registers five frame
 * callbacks and keeps them reachable from a static field.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using VoiceChat;

namespace Obf_l
{
	/// <summary>
	/// Native bindings for the audio-control calls of the gmesdk library: devices, streams,
	/// volumes, the black list, device lists and the audio-frame callbacks. Each takes the native
	/// context pointer first. Calls whose SDK name is not known from the wrapper are exported
	/// under their table name.
	/// </summary>
	public class Obf_ID
	{
		/// <summary>
		/// A bool argument uses the default marshalling as a four-byte integer: 0 for false, 1 for
		/// true.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_EnableAudioCaptureDevice", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_WlA(IntPtr p0, bool enable);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_EnableAudioPlayDevice", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_YlA(IntPtr p0, bool enable);

		/// <summary>
		/// For a bool return, any nonzero native value reads as true.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_IsAudioCaptureDeviceEnabled", CallingConvention = CallingConvention.Cdecl)]
		public static extern bool Obf_XlA(IntPtr p0);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_IsAudioPlayDeviceEnabled", CallingConvention = CallingConvention.Cdecl)]
		public static extern bool Obf_ZlA(IntPtr p0);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_EnableAudioSend", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_xlA(IntPtr p0, bool enable);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_EnableAudioRecv", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_zlA(IntPtr p0, bool enable);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_IsAudioSendEnabled", CallingConvention = CallingConvention.Cdecl)]
		public static extern bool Obf_ylA(IntPtr p0);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_IsAudioRecvEnabled", CallingConvention = CallingConvention.Cdecl)]
		public static extern bool Obf_aLA(IntPtr p0);

		/// <summary>
		/// volume is passed as a plain int with no managed range check, and the result code comes
		/// straight from native code.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_SetMicVolume", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_ALA(IntPtr p0, int volume);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_GetMicVolume", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_bLA(IntPtr p0);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_SetSpeakerVolume", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_BLA(IntPtr p0, int volume);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_GetSpeakerVolume", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_cLA(IntPtr p0);

		/// <summary>
		/// openId is marshalled as a null-terminated narrow string that exists only for the
		/// duration of the call.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_SetSpeakerVolumeByOpenID", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_CLA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string openId, int volume);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_GetSpeakerVolumeByOpenID", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_dLA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string openId);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_EnableLoopBack", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_DLA(IntPtr p0, bool enable);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_AddAudioBlackList", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_eLA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string openId);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_RemoveAudioBlackList", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_ELA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string openId);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_IsOpenIdInAudioBlackList", CallingConvention = CallingConvention.Cdecl)]
		public static extern bool Obf_fLA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string openId);

		/// <summary>
		/// Returns the count as a plain int. The list calls below take a count and a buffer size
		/// from the caller.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_GetMicListCount", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_GLA(IntPtr p0);

		/// <summary>
		/// The marshaller passes a native buffer as large as the builder's capacity and copies the
		/// text back after the call. The capacity therefore has to be at least the size passed
		/// alongside it before calling.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_GetMicList", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_hLA(IntPtr p0, StringBuilder list, int count, uint size);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_SelectMic", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_HLA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string deviceId);

		/// <summary>
		/// The same buffer rule holds for one device id: set the builder's capacity to cover size
		/// before the call.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_GetCurrentMic", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_iLA(IntPtr p0, StringBuilder device, uint size);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_GetSpeakerListCount", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_ILA(IntPtr p0);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_GetSpeakerList", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_jLA(IntPtr p0, StringBuilder list, int count, uint size);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_SelectSpeaker", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_JLA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string deviceId);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_GetCurrentSpeaker", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_kLA(IntPtr p0, StringBuilder device, uint size);

		/// <summary>
		/// The table-named entry points are bound like the rest: same library, same calling
		/// convention, arguments passed as declared.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_AudioCall_KLA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_KLA(IntPtr p0, float value);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_AudioCall_lLA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_lLA(IntPtr p0);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_AudioCall_LLA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_LLA(IntPtr p0);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_AudioCall_mLA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_mLA(IntPtr p0);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_AudioCall_MLA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_MLA(IntPtr p0);

		/// <summary>
		/// path is marshalled as a null-terminated narrow string valid only during the call.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_AudioCall_nLA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_nLA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string path);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_AudioCall_NLA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_NLA(IntPtr p0, int value);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_AudioCall_oLA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_oLA(IntPtr p0);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_AudioCall_OLA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_OLA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string path);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_AudioCall_pLA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_pLA(IntPtr p0);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_AudioCall_FLA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_FLA(IntPtr p0, bool enable);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_AudioCall_gLA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_gLA(IntPtr p0);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_AudioCall_PLA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_PLA(IntPtr p0, bool enable);

		/// <summary>
		/// route crosses as a raw int, with no managed enum or validation.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_SetAudioRoute", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_qLA(IntPtr p0, int route);

		/// <summary>
		/// config goes by reference, so what the native side writes into it is visible to the
		/// caller after return.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_AudioCall_QLA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_QLA(IntPtr p0, ref AudioFrame config);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_AudioCall_rLA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_rLA(IntPtr p0, bool enable);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_AudioCall_RLA", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_RLA(IntPtr p0, ref AudioFrame config);

		/// <summary>
		/// Reached only through Obf_sLA, which roots the delegates before handing them to native
		/// code.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_SetAudioFrameCallbacks", CallingConvention = CallingConvention.Cdecl)]
		private static extern void SetAudioFrameCallbacks(IntPtr p0, Obf_jD.Obf_JD onStart, Obf_jD.Obf_kD onResume, Obf_jD.Obf_KD onError, Obf_jD.Obf_lD onStop, Obf_jD.Obf_LD onPause);

		/// <summary>
		/// Native code keeps only function pointers, so the five delegates are held here until the
		/// next registration replaces them.
		/// </summary>
		private static Delegate[] frameCallbacks;

		/// <summary>
		/// Each delegate is marshalled to a native function pointer the garbage collector cannot
		/// see. The managed references in frameCallbacks are what keep the delegates alive while
		/// native code may still call them.
		/// </summary>
		public static void Obf_sLA(IntPtr p0, Obf_jD.Obf_JD onStart, Obf_jD.Obf_kD onResume, Obf_jD.Obf_KD onError, Obf_jD.Obf_lD onStop, Obf_jD.Obf_LD onPause)
		{
			// Assigning the array before the native call makes the delegates reachable by the time
			// native code can first invoke them.
			frameCallbacks = new Delegate[] { onStart, onResume, onError, onStop, onPause };
			SetAudioFrameCallbacks(p0, onStart, onResume, onError, onStop, onPause);
		}
	}
}
