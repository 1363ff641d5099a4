/*
 * Declares gmesdk entry points for room operations: room sharing, switching rooms, sending custom
 * data and SEI messages, setting audible ranges, reporting positions, and reading or changing the
 * room type and id. Each takes the native context pointer first, and all but Obf_AMA return an int
 * status.
 */
using System;
using System.Runtime.InteropServices;
using GME;

namespace Obf_l
{
	public class Obf_oD
	{
		[DllImport("gmesdk", EntryPoint = "GMEUnity_StartRoomSharing", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_cMA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string pip_room, [MarshalAs(UnmanagedType.LPStr)] string pip_openid);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_StopRoomSharing", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_CMA(IntPtr p0);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_SwitchRoom", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_dMA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string pip_room, [MarshalAs(UnmanagedType.LPStr)] string pip_authbuf);

		/// <summary>
		/// SizeParamIndex 2 points at data_len, counting p0 as index 0, so data_len should equal
		/// data.Length; type is passed unchanged.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_SendCustomData", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_DMA(IntPtr p0, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[] data, int data_len, int type);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_StopSendCustomData", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_eMA(IntPtr p0);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_UpdateAudioRecvRange", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_EMA(IntPtr p0, float audible_range);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_UpdateSpatializerRecvRange", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_fMA(IntPtr p0, float audible_range);

		/// <summary>
		/// SizeParamIndex 5 points at arraycount, which all four float arrays share, so each array
		/// is expected to hold arraycount elements, for example 3 for x, y and z.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_UpdateSelfPosition", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_FMA(IntPtr p0, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 5)] float[] axis_forward, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 5)] float[] axis_right, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 5)] float[] axis_up, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 5)] float[] position, int arraycount);

		/// <summary>
		/// Follows the same length rule as Obf_FMA, with arraycount at index 3; openid selects
		/// whose position is updated.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_UpdateOtherPosition", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_gMA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string openid, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] float[] position, int arraycount);

		/// <summary>
		/// nLen is sent separately from the string and is not derived from pStrBuf on this side.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_SendSEIMsg", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_GMA(IntPtr p0, [MarshalAs(UnmanagedType.LPStr)] string pStrBuf, int nLen);

		/// <summary>
		/// Returns a raw native pointer rather than a string, so the caller must convert it;
		/// nothing here releases it.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "GMEUnity_GetRoomID", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Obf_AMA(IntPtr p0);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_ChangeRoomType", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_bMA(IntPtr p0, int pip_type);

		[DllImport("gmesdk", EntryPoint = "GMEUnity_GetRoomType", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Obf_BMA(IntPtr p0);
	}
}
