/*
 * Declares platform-invoke bindings into the native gmesdk library for the life of a native
 * context. They cover creating and destroying it, logging, init and uninit, polling, pause and
 * resume, settings, room entry and exit, and range-audio options. The IntPtr from Obf_FmA is the
 * handle that every other call here except Obf_omA takes first. Obf_smA is the only managed
 * method: it stores the event callback in a static field before registering it.
 */
using System;
using System.Runtime.InteropServices;
using VoiceChat;

namespace Obf_l
{
	/// <summary>
	/// Native bindings for the context calls of the gmesdk library: create and release, log,
	/// init, poll, room entry and the key/value settings. Each takes the native context pointer.
	/// </summary>
	public class Obf_nD
	{
		/// <summary>
		/// The returned pointer is opaque to managed code and is what later calls take as p0.
		/// Obf_gmA releases it, after which it must not be passed again.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_CreateContext", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Obf_FmA();

		[DllImport("gmesdk", EntryPoint = "GMEUnity_DestroyContext", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Obf_gmA(IntPtr p0);

		/// <summary>
		/// Takes no context pointer, so it can be called before any context exists.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_Log", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Obf_omA(int level, [MarshalAs(UnmanagedType.LPStr)] string message);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_SetEventCallback", CallingConvention = CallingConvention.Cdecl)]
		private static extern void SetEventCallback(IntPtr p0, NativeEventCallback callback);

		/// <summary>
		/// Native code keeps only a function pointer, so the delegate is held here for as long as
		/// the process runs.
		/// </summary>
		private static NativeEventCallback eventCallback;

		/// <summary>
		/// The delegate becomes a native function pointer the garbage collector cannot see, and the
		/// static field keeps the delegate itself alive. Assigning the field first roots the
		/// delegate before native code can call it.
		/// </summary>
		public static void Obf_smA(IntPtr p0, NativeEventCallback callback)
		{
			eventCallback = callback;
			SetEventCallback(p0, callback);
		}

		[DllImport("gmesdk", EntryPoint = "GMEUnity_Init", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_hmA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string appId, [MarshalAs(UnmanagedType.LPStr)] string openId);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_Uninit", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_jmA(IntPtr p0);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_Poll", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_HmA(IntPtr p0);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_Pause", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_imA(IntPtr p0);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_Resume", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_ImA(IntPtr p0);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_SetTestEnv", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_qmA(IntPtr p0, bool test);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_SetAppScene", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_JmA(IntPtr p0, int scene);

		/// <summary>
		/// Returned as IntPtr rather than string, so the marshaller does not try to free the native
		/// memory. The caller converts the text itself, for example with Marshal.PtrToStringAnsi.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_GetSDKVersion", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Obf_pmA(IntPtr p0);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_SetAppVersion", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Obf_PmA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string version);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_SetRegion", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Obf_GmA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string value);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_SetLogLevel", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_nmA(IntPtr p0, int levelWrite, int levelPrint);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_SetLogPath", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_NmA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string path);

		/// <summary>
		/// Same IntPtr return as the version call: the caller reads the text from the native
		/// pointer.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_GetLogPath", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Obf_OmA(IntPtr p0);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_SetAdvanceParams", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_QmA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string key, [MarshalAs(UnmanagedType.LPStr)] string value);

		/// <summary>
		/// key is marshalled as a narrow string for the call only. The value comes back as a raw
		/// native pointer for the caller to convert.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_GetAdvanceParams", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Obf_rmA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string key);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_SetAudioRole", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_kmA(IntPtr p0, int role);

		/// <summary>
		/// roomId and authBuffer are passed as null-terminated narrow strings, so an embedded null
		/// character ends either one early on the native side.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_EnterRoom", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_LmA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string roomId, int roomType, [MarshalAs(UnmanagedType.LPStr)] string authBuffer);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_ExitRoom", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_mmA(IntPtr p0);

		/// <summary>
		/// For a bool return, any nonzero native value reads as true.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_IsRoomEntered", CallingConvention = CallingConvention.Cdecl)]
		public static extern bool Obf_MmA(IntPtr p0);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_CheckMicPermission", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_RmA(IntPtr p0);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_SetRangeAudioMode", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_KmA(IntPtr p0, int mode);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_SetRangeAudioTeamID", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_lmA(IntPtr p0, int teamId);
	}
}
