/*
 * Declares the gmesdk native entry points for recorded voice messages: recording to a file,
 * uploading and downloading by file id, local playback, speech-to-text, translation and
 * text-to-speech. Every function takes the native context pointer as its first argument and
 * returns an int status from the library, so a caller needs that pointer before any call. Strings
 * marked LPStr are passed as null-terminated single-byte strings that live only for the duration
 * of the call.
 */
using System;
using System.Runtime.InteropServices;

namespace Obf_l
{
	public class Obf_ND
	{
		[DllImport("gmesdk", EntryPoint = "GMEUnity_ApplyPTTAuthbuffer", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_SmA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string voices);

		/// <summary>
		/// size goes straight to the native call with no range check on this side.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_SetMaxMessageLength", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_tmA(IntPtr p0, int size);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_StartRecording", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_TmA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string fileName);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_StopRecording", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_umA(IntPtr p0);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_CancelRecording", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_UmA(IntPtr p0);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_UploadRecordedFile", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_vmA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string fileId);

		/// <summary>
		/// Takes the remote file id and the local path to write to as two separate strings, so
		/// their order matters.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_DownloadRecordedFile", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_VmA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string fileId, [MarshalAs(UnmanagedType.LPStr)] string filePath);

		/// <summary>
		/// p2 is a GME enum and crosses to native code as its underlying integer.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_StartPlayFile", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_wmA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string filePath, GME.ITMG_VOICE_TYPE p2);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_StopPlayFile", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_WmA(IntPtr p0);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_SpeechToText", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_xmA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string fileId, [MarshalAs(UnmanagedType.LPStr)] string language, [MarshalAs(UnmanagedType.LPStr)] string param);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_GetFileSize", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_XmA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string fileId);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_GetVoiceFileDuration", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_ymA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string param);

		/// <summary>
		/// language has no MarshalAs attribute, so it relies on the default DllImport string
		/// marshaling instead of the explicit LPStr used by the other declarations.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_SetPTTSourceLanguage", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_YmA(IntPtr p0, string language);

		/// <summary>
		/// Starts a recording and streaming recognition in one call; fileName, configs and param
		/// travel as three separate strings.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_StartRecordingWithStreamingRecognition", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_zmA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string fileName, [MarshalAs(UnmanagedType.LPStr)] string configs, [MarshalAs(UnmanagedType.LPStr)] string param);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_TranslateText", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_ZmA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string text, [MarshalAs(UnmanagedType.LPStr)] string srcLang, [MarshalAs(UnmanagedType.LPStr)] string dstLang);

		/// <summary>
		/// p1 and speed are passed through unchanged, and tmpFile names a file path handed to the
		/// native side.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_TextToSpeech", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_aMA(IntPtr p0, int p1, [MarshalAs(UnmanagedType.LPStr)] string text, [MarshalAs(UnmanagedType.LPStr)] string voiceName, [MarshalAs(UnmanagedType.LPStr)] string tmpFile, float speed);
	}
}
