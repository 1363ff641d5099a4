using GME;
using Obf_l;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

namespace Obf_l
{
	/// <summary>
	/// Voice-message front end over one native context; each call passes the handle captured at
	/// construction and returns the native result code unchanged.
	/// </summary>
	public class Obf_sD : Obf_wD
	{
		private Obf_Fe signalHandler;

		private Obf_ge recordCompleteHandler;

		private Obf_Ge uploadCompleteHandler;

		private Obf_he downloadCompleteHandler;

		private Obf_ie playCompleteHandler;

		private Obf_Ie speechToTextHandler;

		private Obf_ke streamingRecognitionHandler;

		private Obf_ke secondaryStreamingRecognitionHandler;

		private Obf_He downloadCompleteExHandler;

		private Obf_je speechToTextAuditHandler;

		private Obf_Je speechToTextTranslateHandler;

		private Obf_Ke resultMessageHandler;

		private Obf_le resultCodeMessageHandler;

		/// <summary>
		/// Shared instance created lazily by Obf_GnA; a second Obf_sD built through the public
		/// constructor keeps its own handlers, so callbacks raised on the shared instance never
		/// reach it.
		/// </summary>
		private static Obf_sD instance;

		private IntPtr contextHandle = IntPtr.Zero;

		/// <summary>
		/// Static, so every instance serialises its subscribe and unsubscribe on the same lock; the
		/// raise methods below read the fields without taking it.
		/// </summary>
		private static readonly object syncLock = new object();

		/// <summary>
		/// The null check is not locked, so two threads calling this at the same moment can each
		/// create an instance.
		/// </summary>
		public static Obf_sD Obf_GnA()
		{
			if (instance == null)
			{
				instance = new Obf_sD();
			}
			return instance;
		}

		public Obf_sD()
		{
			// The handle is read once here; if the context later hands out a different handle,
			// this object keeps using the old one.
			this.contextHandle = Obf_RD.Obf_AnA().Obf_bnA();
		}

		public override event Obf_Fe Obf_a
		{
			add { lock (syncLock) { this.signalHandler += value; } }
			remove { lock (syncLock) { this.signalHandler -= value; } }
		}

		public override event Obf_ge Obf_A
		{
			add { lock (syncLock) { this.recordCompleteHandler += value; } }
			remove { lock (syncLock) { this.recordCompleteHandler -= value; } }
		}

		public override event Obf_Ge Obf_b
		{
			add { lock (syncLock) { this.uploadCompleteHandler += value; } }
			remove { lock (syncLock) { this.uploadCompleteHandler -= value; } }
		}

		public override event Obf_he Obf_B
		{
			add { lock (syncLock) { this.downloadCompleteHandler += value; } }
			remove { lock (syncLock) { this.downloadCompleteHandler -= value; } }
		}

		public override event Obf_ie Obf_c
		{
			add { lock (syncLock) { this.playCompleteHandler += value; } }
			remove { lock (syncLock) { this.playCompleteHandler -= value; } }
		}

		public override event Obf_Ie Obf_C
		{
			add { lock (syncLock) { this.speechToTextHandler += value; } }
			remove { lock (syncLock) { this.speechToTextHandler -= value; } }
		}

		public override event Obf_ke Obf_d
		{
			add { lock (syncLock) { this.streamingRecognitionHandler += value; } }
			remove { lock (syncLock) { this.streamingRecognitionHandler -= value; } }
		}

		public override event Obf_ke Obf_D
		{
			add { lock (syncLock) { this.secondaryStreamingRecognitionHandler += value; } }
			remove { lock (syncLock) { this.secondaryStreamingRecognitionHandler -= value; } }
		}

		public override event Obf_He Obf_e
		{
			add { lock (syncLock) { this.downloadCompleteExHandler += value; } }
			remove { lock (syncLock) { this.downloadCompleteExHandler -= value; } }
		}

		public override event Obf_je Obf_E
		{
			add { lock (syncLock) { this.speechToTextAuditHandler += value; } }
			remove { lock (syncLock) { this.speechToTextAuditHandler -= value; } }
		}

		public override event Obf_Je Obf_f
		{
			add { lock (syncLock) { this.speechToTextTranslateHandler += value; } }
			remove { lock (syncLock) { this.speechToTextTranslateHandler -= value; } }
		}

		public override event Obf_Ke Obf_F
		{
			add { lock (syncLock) { this.resultMessageHandler += value; } }
			remove { lock (syncLock) { this.resultMessageHandler -= value; } }
		}

		public override event Obf_le Obf_g
		{
			add { lock (syncLock) { this.resultCodeMessageHandler += value; } }
			remove { lock (syncLock) { this.resultCodeMessageHandler -= value; } }
		}

		public override int Obf_sED(string text)
		{
			return Obf_ND.Obf_SmA(this.contextHandle, text);
		}

		public override int Obf_SED(int value)
		{
			return Obf_ND.Obf_tmA(this.contextHandle, value);
		}

		public override int Obf_tED(string text)
		{
			return Obf_ND.Obf_YmA(this.contextHandle, text);
		}

		public override int Obf_TED(string text)
		{
			return Obf_ND.Obf_TmA(this.contextHandle, text);
		}

		public override int Obf_uED()
		{
			return Obf_ND.Obf_umA(this.contextHandle);
		}

		public override int Obf_UED()
		{
			return Obf_ND.Obf_UmA(this.contextHandle);
		}

		public override int Obf_vED(string text)
		{
			return Obf_ND.Obf_vmA(this.contextHandle, text);
		}

		public override int Obf_VED(string first, string second)
		{
			return Obf_ND.Obf_VmA(this.contextHandle, first, second);
		}

		public override int Obf_wED(string text)
		{
			// Same native call as Obf_WED with the original-sound voice type, so the recording is
			// played back unchanged.
			return Obf_ND.Obf_wmA(this.contextHandle, text, ITMG_VOICE_TYPE.ITMG_VOICE_TYPE_ORIGINAL_SOUND);
		}

		public override int Obf_WED(string text, ITMG_VOICE_TYPE voiceType)
		{
			return Obf_ND.Obf_wmA(this.contextHandle, text, voiceType);
		}

		public override int Obf_xED()
		{
			return Obf_ND.Obf_WmA(this.contextHandle);
		}

		public override int Obf_XED(string text)
		{
			return Obf_ND.Obf_XmA(this.contextHandle, text);
		}

		public override int Obf_yED(string text)
		{
			return Obf_ND.Obf_ymA(this.contextHandle, text);
		}

		public override int Obf_YED(string source)
		{
			// With only the source given, both language arguments default to "cmn-Hans-CN".
			return Obf_ND.Obf_xmA(this.contextHandle, source, "cmn-Hans-CN", "cmn-Hans-CN");
		}

		public override int Obf_zED(string source, string speechLanguage)
		{
			// Only the speech language is supplied; the translation target stays at "cmn-Hans-CN".
			return Obf_ND.Obf_xmA(this.contextHandle, source, speechLanguage, "cmn-Hans-CN");
		}

		public override int Obf_ZED(string source, string speechLanguage, string translateLanguage)
		{
			return Obf_ND.Obf_xmA(this.contextHandle, source, speechLanguage, translateLanguage);
		}

		public override int Obf_afD(string source)
		{
			return Obf_ND.Obf_zmA(this.contextHandle, source, "cmn-Hans-CN", "cmn-Hans-CN");
		}

		public override int Obf_AfD(string source, string speechLanguage)
		{
			// Unlike Obf_zED, the speech language is passed twice, so the target language matches
			// the spoken one instead of falling back to "cmn-Hans-CN".
			return Obf_ND.Obf_zmA(this.contextHandle, source, speechLanguage, speechLanguage);
		}

		public override int Obf_bfD(string source, string speechLanguage, string translateLanguage)
		{
			return Obf_ND.Obf_zmA(this.contextHandle, source, speechLanguage, translateLanguage);
		}

		public override int Obf_BfD(string first, string second, string third)
		{
			return Obf_ND.Obf_ZmA(this.contextHandle, first, second, third);
		}

		public override int Obf_cfD(int value, string first, string second, string third, float amount)
		{
			return Obf_ND.Obf_aMA(this.contextHandle, value, first, second, third, amount);
		}

		/// <summary>
		/// Each raise method copies the delegate field into a local first, so an unsubscribe that
		/// clears the field between the null check and the call cannot cause a null invoke.
		/// </summary>
		public void Obf_hnA()
		{
			Obf_Fe obj = this.signalHandler;
			if (obj != null)
			{
				obj.Invoke();
			}
		}

		public void Obf_HnA(PTTRecordCompleteCallbackInfo info)
		{
			Obf_ge obj = this.recordCompleteHandler;
			if (obj != null)
			{
				obj.Invoke(info.result, info.file_path);
			}
		}

		public void Obf_inA(PTTUploadCompleteCallbackInfo info)
		{
			Obf_Ge obj = this.uploadCompleteHandler;
			if (obj != null)
			{
				obj.Invoke(info.result, info.file_path, info.file_id);
			}
		}

		/// <summary>
		/// Only one download event fires: subscribers of the extended event get nothing while any
		/// plain subscriber exists, and they receive an empty string as the fourth argument.
		/// </summary>
		public void Obf_InA(PTTDownloadCompleteCallbackInfo info)
		{
			if (this.downloadCompleteHandler != null)
			{
				Obf_he heObj = this.downloadCompleteHandler;
				if (heObj != null)
				{
					heObj.Invoke(info.result, info.file_path, info.file_id);
				}
			}
			else
			{
				Obf_He obj = this.downloadCompleteExHandler;
				if (obj != null)
				{
					obj.Invoke(info.result, info.file_path, info.file_id, "");
				}
			}
		}

		public void Obf_jnA(PTTPlayCompleteCallbackInfo info)
		{
			Obf_ie obj = this.playCompleteHandler;
			if (obj != null)
			{
				obj.Invoke(info.result, info.file_path);
			}
		}

		/// <summary>
		/// Only one speech-to-text event fires, in priority order audit, then plain, then
		/// translate; a translate subscriber is reached only when neither of the other two has any.
		/// </summary>
		public void Obf_JnA(PTTSpeech2TextCallbackInfo info)
		{
			if (this.speechToTextAuditHandler != null)
			{
				Obf_je obj = this.speechToTextAuditHandler;
				if (obj != null)
				{
					obj.Invoke(info.result, info.file_id, info.text, info.audit_result);
				}
			}
			else if (this.speechToTextHandler != null)
			{
				Obf_Ie obj2 = this.speechToTextHandler;
				if (obj2 != null)
				{
					obj2.Invoke(info.result, info.file_id, info.text);
				}
			}
			else
			{
				Obf_Je obj3 = this.speechToTextTranslateHandler;
				if (obj3 != null)
				{
					obj3.Invoke(info.result, info.file_id, info.text, info.audit_result, info.target_text);
				}
			}
		}

		/// <summary>
		/// Feeds the secondary streaming event; Obf_KnA takes the same info type but feeds the
		/// primary one, so callers pick the event by which method they call.
		/// </summary>
		public void Obf_knA(PTTStreamingRecognitionCallbackInfo info)
		{
			Obf_ke obj = this.secondaryStreamingRecognitionHandler;
			if (obj != null)
			{
				obj.Invoke(info.result, info.file_id, info.file_path, info.text, info.slice_type, info.index);
			}
		}

		public void Obf_KnA(PTTStreamingRecognitionCallbackInfo info)
		{
			Obf_ke obj = this.streamingRecognitionHandler;
			if (obj != null)
			{
				obj.Invoke(info.result, info.file_id, info.file_path, info.text, info.slice_type, info.index);
			}
		}

		public void Obf_lnA(int code, string message)
		{
			Obf_Ke obj = this.resultMessageHandler;
			if (obj != null)
			{
				obj.Invoke(code, message);
			}
		}

		public void Obf_LnA(int code, int subCode, string message)
		{
			Obf_le obj = this.resultCodeMessageHandler;
			if (obj != null)
			{
				obj.Invoke(code, subCode, message);
			}
		}
	}
	/// <summary>
	/// Room and spatial-audio calls over the context handle taken from the Obf_RD passed in.
	/// </summary>
	public class Obf_SD : Obf_WD
	{
		private IntPtr contextHandle = IntPtr.Zero;

		public Obf_SD(Obf_RD tmgContext)
		{
			this.contextHandle = tmgContext.Obf_bnA();
		}

		public override int Obf_CfD(ITMGRoomType roomType)
		{
			return Obf_oD.Obf_bMA(this.contextHandle, (int)roomType);
		}

		public override int Obf_dfD()
		{
			return Obf_oD.Obf_BMA(this.contextHandle);
		}

		public override int Obf_efD(string first, string second)
		{
			return Obf_oD.Obf_cMA(this.contextHandle, first, second);
		}

		public override int Obf_EfD()
		{
			return Obf_oD.Obf_CMA(this.contextHandle);
		}

		public override int Obf_ffD(string first, string second)
		{
			return Obf_oD.Obf_dMA(this.contextHandle, first, second);
		}

		public override int Obf_FfD(byte[] data, int first, int second)
		{
			return Obf_oD.Obf_DMA(this.contextHandle, data, first, second);
		}

		public override int Obf_gfD()
		{
			return Obf_oD.Obf_eMA(this.contextHandle);
		}

		public override int Obf_GfD(float[] first, float[] second, float[] third, float[] fourth)
		{
			// The trailing 3 is passed alongside the four arrays, so each array is expected to
			// hold at least three floats.
			return Obf_oD.Obf_FMA(this.contextHandle, first, second, third, fourth, 3);
		}

		public override int Obf_hfD(float value)
		{
			return Obf_oD.Obf_EMA(this.contextHandle, value);
		}

		public override int Obf_HfD(float value)
		{
			return Obf_oD.Obf_fMA(this.contextHandle, value);
		}

		public override int Obf_ifD(string text, float[] values)
		{
			// As in Obf_GfD, the 3 gives the element count of values to the native side.
			return Obf_oD.Obf_gMA(this.contextHandle, text, values, 3);
		}

		public override int Obf_IfD(string text, int value)
		{
			return Obf_oD.Obf_GMA(this.contextHandle, text, value);
		}

		public override string Obf_DfD()
		{
			// The native string pointer is read as ANSI; a zero pointer yields null.
			return Marshal.PtrToStringAnsi(Obf_oD.Obf_AMA(this.contextHandle));
		}
	}
	public class Obf_tD
	{
		public const string Obf_YFA = "gmesdk";

		[DllImport("gmesdk", EntryPoint = "QAVSDK_AuthBuffer_GenAuthBuffer", CallingConvention = CallingConvention.Cdecl)]
		private static extern int GenAuthBuffer(int value, [MarshalAs(UnmanagedType.LPStr)] string first, [MarshalAs(UnmanagedType.LPStr)] string second, [MarshalAs(UnmanagedType.LPStr)] string third, StringBuilder buffer, int bufferSize);

		public static string Obf_mnA(int value, string first, string second, string third)
		{
			// Called before the native import so that Obf_MD's setup has run first.
			Obf_MD.Obf_fmA();
			// Fixed capacity; the same size is passed to the native side as the buffer limit, and
			// the native return code is dropped, so on failure the result is whatever text the
			// buffer holds.
			int bufferSize = 1024;
			StringBuilder stringBuilder = new StringBuilder(bufferSize);
			GenAuthBuffer(value, first, second, third, stringBuilder, bufferSize);
			return stringBuilder.ToString();
		}
	}
}
