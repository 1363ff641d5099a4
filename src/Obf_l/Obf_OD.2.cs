/*
 * Static bridges that native code calls for audio-frame events: each one resolves the context
 * pointer through Obf_RD.Obf_BnA, then Obf_CnA, then that object's Obf_eFA listener, and forwards
 * the frame as OnStart, OnResume, OnError, OnStop or OnPause.
 */
using VoiceChat;
using System;

namespace Obf_l
{
	public static class Obf_OD
	{
		/// <summary>
		/// MonoPInvokeCallback lets ahead-of-time compiled builds call this static method from
		/// native code, and the ?. chain drops the event if any link is null.
		/// </summary>
		[AOT.MonoPInvokeCallback(typeof(Obf_jD.Obf_JD))]
		public static void Obf_hMA(IntPtr context, ref AudioFrame eventData)
		{
			Obf_RD.Obf_BnA(context)?.Obf_CnA()?.Obf_eFA?.OnStart(eventData);
		}

		[AOT.MonoPInvokeCallback(typeof(Obf_jD.Obf_kD))]
		public static void Obf_HMA(IntPtr context, ref AudioFrame eventData)
		{
			Obf_RD.Obf_BnA(context)?.Obf_CnA()?.Obf_eFA?.OnResume(eventData);
		}

		[AOT.MonoPInvokeCallback(typeof(Obf_jD.Obf_KD))]
		public static void Obf_iMA(IntPtr context, ref AudioFrame eventData, string message)
		{
			Obf_RD.Obf_BnA(context)?.Obf_CnA()?.Obf_eFA?.OnError(eventData, message);
		}

		[AOT.MonoPInvokeCallback(typeof(Obf_jD.Obf_lD))]
		public static void Obf_IMA(IntPtr context, ref AudioFrame eventData)
		{
			Obf_RD.Obf_BnA(context)?.Obf_CnA()?.Obf_eFA?.OnStop(eventData);
		}

		[AOT.MonoPInvokeCallback(typeof(Obf_jD.Obf_LD))]
		public static void Obf_jMA(IntPtr context, ref AudioFrame eventData)
		{
			Obf_RD.Obf_BnA(context)?.Obf_CnA()?.Obf_eFA?.OnPause(eventData);
		}
	}
}
