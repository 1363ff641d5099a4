/*
 * Wraps native voice-message, room and auth-buffer calls behind managed classes. Obf_sD and Obf_SD
 * each read an IntPtr handle once in their constructor, through Obf_RD's Obf_bnA. They pass it as
 * the first argument to every static call on Obf_ND or Obf_oD and return the native int unchanged.
 * Obf_sD also keeps one delegate field per event: subscriptions change under a lock, and its
 * public Obf_*nA methods take native callback info structs and invoke the matching field with that
 * info's members. Obf_tD builds an auth buffer string through a direct gmesdk import.
 */
using VoiceChat;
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
	/// Each VoiceMessageBase override forwards in one line to Obf_ND, and the Obf_*nA methods turn
	/// callback info into event raises; no recording, upload or playback state is kept between
	/// calls.
	/// </summary>
	public class Obf_sD : VoiceMessageBase
	{
		/// <summary>
		/// Each delegate field is written by exactly one event accessor below and read by the
		/// dispatch methods. Pair them by the accessor code rather than by name: signalHandler, for
		/// example, backs RecordFileCompleted.
		/// </summary>
		private NotifyCallback signalHandler;

		private RecordCompleteCallback recordCompleteHandler;

		private StreamUploadCallback uploadCompleteHandler;

		private UploadFileCallback downloadCompleteHandler;

		private PlayFileCallback playCompleteHandler;

		private SpeechToTextCallback speechToTextHandler;

		private StreamingRecognitionCallback streamingRecognitionHandler;

		private StreamingRecognitionCallback secondaryStreamingRecognitionHandler;

		private UploadFileAuditCallback downloadCompleteExHandler;

		private SpeechToTextAuditCallback speechToTextAuditHandler;

		private SpeechTranslateCallback speechToTextTranslateHandler;

		private TextTranslateCallback resultMessageHandler;

		private DownloadFileCallback resultCodeMessageHandler;

		/// <summary>
		/// Set by Obf_GnA; the public constructor can still create further instances, each reading
		/// its own handle.
		/// </summary>
		private static Obf_sD instance;

		private IntPtr contextHandle = IntPtr.Zero;

		/// <summary>
		/// Static, so one lock serialises subscription changes across all Obf_sD instances. Because
		/// += and -= build a new delegate and assign it, the lock keeps two concurrent adds from
		/// dropping one of the handlers.
		/// </summary>
		private static readonly object syncLock = new object();

		/// <summary>
		/// Constructs on the first call and returns that same object afterwards, so the Obf_RD
		/// lookup in the constructor runs only once through this path.
		/// </summary>
		public static Obf_sD Obf_GnA()
		{
			if (instance == null)
			{
				instance = new Obf_sD();
			}
			return instance;
		}

		/// <summary>
		/// The handle comes from Obf_RD.Obf_AnA(), so Obf_RD must be able to supply its instance
		/// before any Obf_sD is built; the handle is not refreshed later.
		/// </summary>
		public Obf_sD()
		{
			this.contextHandle = Obf_RD.Obf_AnA().Obf_bnA();
		}

		/// <summary>
		/// Custom accessors route every add and remove through syncLock; the event is raised only
		/// by the dispatch methods below, which read the field without taking the lock.
		/// </summary>
		public override event NotifyCallback RecordFileCompleted
		{
			add { lock (syncLock) { this.signalHandler += value; } }
			remove { lock (syncLock) { this.signalHandler -= value; } }
		}

		public override event RecordCompleteCallback UploadFileCompleted
		{
			add { lock (syncLock) { this.recordCompleteHandler += value; } }
			remove { lock (syncLock) { this.recordCompleteHandler -= value; } }
		}

		public override event StreamUploadCallback DownloadFileCompleted
		{
			add { lock (syncLock) { this.uploadCompleteHandler += value; } }
			remove { lock (syncLock) { this.uploadCompleteHandler -= value; } }
		}

		public override event UploadFileCallback PlayFileCompleted
		{
			add { lock (syncLock) { this.downloadCompleteHandler += value; } }
			remove { lock (syncLock) { this.downloadCompleteHandler -= value; } }
		}

		public override event PlayFileCallback SpeechToTextCompleted
		{
			add { lock (syncLock) { this.playCompleteHandler += value; } }
			remove { lock (syncLock) { this.playCompleteHandler -= value; } }
		}

		public override event SpeechToTextCallback StreamingSpeechCompleted
		{
			add { lock (syncLock) { this.speechToTextHandler += value; } }
			remove { lock (syncLock) { this.speechToTextHandler -= value; } }
		}

		public override event StreamingRecognitionCallback StreamingSpeechRunning
		{
			add { lock (syncLock) { this.streamingRecognitionHandler += value; } }
			remove { lock (syncLock) { this.streamingRecognitionHandler -= value; } }
		}

		public override event StreamingRecognitionCallback StreamingSpeechTranslateRunning
		{
			add { lock (syncLock) { this.secondaryStreamingRecognitionHandler += value; } }
			remove { lock (syncLock) { this.secondaryStreamingRecognitionHandler -= value; } }
		}

		public override event UploadFileAuditCallback SpeechToTextTranslated
		{
			add { lock (syncLock) { this.downloadCompleteExHandler += value; } }
			remove { lock (syncLock) { this.downloadCompleteExHandler -= value; } }
		}

		public override event SpeechToTextAuditCallback StreamingSpeechTranslated
		{
			add { lock (syncLock) { this.speechToTextAuditHandler += value; } }
			remove { lock (syncLock) { this.speechToTextAuditHandler -= value; } }
		}

		public override event SpeechTranslateCallback TextToSpeechCompleted
		{
			add { lock (syncLock) { this.speechToTextTranslateHandler += value; } }
			remove { lock (syncLock) { this.speechToTextTranslateHandler -= value; } }
		}

		public override event TextTranslateCallback RecordingStateChanged
		{
			add { lock (syncLock) { this.resultMessageHandler += value; } }
			remove { lock (syncLock) { this.resultMessageHandler -= value; } }
		}

		public override event DownloadFileCallback ErrorOccurred
		{
			add { lock (syncLock) { this.resultCodeMessageHandler += value; } }
			remove { lock (syncLock) { this.resultCodeMessageHandler -= value; } }
		}

		/// <summary>
		/// No argument is checked on the managed side: strings, including null, go straight to the
		/// native call, and its int is returned as is.
		/// </summary>
		public override int ApplyAuthBuffer(string text)
		{
			return Obf_ND.Obf_SmA(this.contextHandle, text);
		}

		public override int SetMaxMessageLength(int value)
		{
			return Obf_ND.Obf_tmA(this.contextHandle, value);
		}

		public override int DeleteRecordedFile(string text)
		{
			return Obf_ND.Obf_YmA(this.contextHandle, text);
		}

		public override int StartRecording(string text)
		{
			return Obf_ND.Obf_TmA(this.contextHandle, text);
		}

		public override int StopRecording()
		{
			return Obf_ND.Obf_umA(this.contextHandle);
		}

		public override int CancelRecording()
		{
			return Obf_ND.Obf_UmA(this.contextHandle);
		}

		public override int UploadRecordedFile(string text)
		{
			return Obf_ND.Obf_vmA(this.contextHandle, text);
		}

		public override int DownloadRecordedFile(string first, string second)
		{
			return Obf_ND.Obf_VmA(this.contextHandle, first, second);
		}

		public override int PlayRecordedFile(string text)
		{
			// Same native call as the two-argument PlayRecordedFile with the original-sound voice
			// type, so the recording is played back unchanged.
			return Obf_ND.Obf_wmA(this.contextHandle, text, ITMG_VOICE_TYPE.ITMG_VOICE_TYPE_ORIGINAL_SOUND);
		}

		public override int PlayRecordedFile(string text, ITMG_VOICE_TYPE voiceType)
		{
			return Obf_ND.Obf_wmA(this.contextHandle, text, voiceType);
		}

		public override int StopPlayFile()
		{
			return Obf_ND.Obf_WmA(this.contextHandle);
		}

		public override int GetFileSize(string text)
		{
			return Obf_ND.Obf_XmA(this.contextHandle, text);
		}

		public override int GetVoiceFileDuration(string text)
		{
			return Obf_ND.Obf_ymA(this.contextHandle, text);
		}

		/// <summary>
		/// Uses the same native Obf_xmA as both SpeechToText overloads, with "cmn-Hans-CN" in both
		/// language slots, so StartStreamingRecognition(s) sends exactly what SpeechToText(s,
		/// "cmn-Hans-CN") sends.
		/// </summary>
		public override int StartStreamingRecognition(string source)
		{
			return Obf_ND.Obf_xmA(this.contextHandle, source, "cmn-Hans-CN", "cmn-Hans-CN");
		}

		/// <summary>
		/// The last language argument is fixed whatever speechLanguage is: SpeechToText(f, "en-US")
		/// sends ("en-US", "cmn-Hans-CN").
		/// </summary>
		public override int SpeechToText(string source, string speechLanguage)
		{
			return Obf_ND.Obf_xmA(this.contextHandle, source, speechLanguage, "cmn-Hans-CN");
		}

		public override int SpeechToText(string source, string speechLanguage, string translateLanguage)
		{
			return Obf_ND.Obf_xmA(this.contextHandle, source, speechLanguage, translateLanguage);
		}

		/// <summary>
		/// Goes to Obf_zmA rather than Obf_xmA; the three overloads that call Obf_zmA differ only
		/// in which language strings they fill in.
		/// </summary>
		public override int StartRecordingWithStreamingRecognition(string source)
		{
			return Obf_ND.Obf_zmA(this.contextHandle, source, "cmn-Hans-CN", "cmn-Hans-CN");
		}

		public override int StartStreamingRecognitionWithLanguage(string source, string speechLanguage)
		{
			// Unlike SpeechToText(source, speechLanguage), the speech language is passed twice, so
			// the target language matches the spoken one instead of falling back to "cmn-Hans-CN".
			return Obf_ND.Obf_zmA(this.contextHandle, source, speechLanguage, speechLanguage);
		}

		public override int StartStreamingRecognitionWithTranslation(string source, string speechLanguage, string translateLanguage)
		{
			return Obf_ND.Obf_zmA(this.contextHandle, source, speechLanguage, translateLanguage);
		}

		public override int TranslateSpeech(string first, string second, string third)
		{
			return Obf_ND.Obf_ZmA(this.contextHandle, first, second, third);
		}

		public override int TextToSpeech(int value, string first, string second, string third, float amount)
		{
			return Obf_ND.Obf_aMA(this.contextHandle, value, first, second, third, amount);
		}

		/// <summary>
		/// The field is copied into a local before the null check, so an unsubscribe on another
		/// thread between the check and the call cannot make it invoke null; every dispatch method
		/// below follows this pattern. This one raises RecordFileCompleted with no arguments.
		/// </summary>
		public void Obf_hnA()
		{
			NotifyCallback obj = this.signalHandler;
			if (obj != null)
			{
				obj.Invoke();
			}
		}

		/// <summary>
		/// Raises UploadFileCompleted with the result code and file path from info.
		/// </summary>
		public void Obf_HnA(PTTRecordCompleteCallbackInfo info)
		{
			RecordCompleteCallback obj = this.recordCompleteHandler;
			if (obj != null)
			{
				obj.Invoke(info.result, info.file_path);
			}
		}

		/// <summary>
		/// Raises DownloadFileCompleted with result, file path and file id.
		/// </summary>
		public void Obf_inA(PTTUploadCompleteCallbackInfo info)
		{
			StreamUploadCallback obj = this.uploadCompleteHandler;
			if (obj != null)
			{
				obj.Invoke(info.result, info.file_path, info.file_id);
			}
		}

		/// <summary>
		/// Raises PlayFileCompleted whenever it has a subscriber, and only when it has none falls
		/// back to SpeechToTextTranslated, with an empty string as the fourth argument. At most one
		/// of the two events fires per call, so SpeechToTextTranslated subscribers get nothing
		/// while PlayFileCompleted has one.
		/// </summary>
		public void Obf_InA(PTTDownloadCompleteCallbackInfo info)
		{
			if (this.downloadCompleteHandler != null)
			{
				// If the last subscriber is removed between the outer check and this copy, nothing
				// is raised, and the fallback branch is not taken either.
				UploadFileCallback heObj = this.downloadCompleteHandler;
				if (heObj != null)
				{
					heObj.Invoke(info.result, info.file_path, info.file_id);
				}
			}
			else
			{
				UploadFileAuditCallback obj = this.downloadCompleteExHandler;
				if (obj != null)
				{
					obj.Invoke(info.result, info.file_path, info.file_id, "");
				}
			}
		}

		/// <summary>
		/// Raises SpeechToTextCompleted with result and file path.
		/// </summary>
		public void Obf_jnA(PTTPlayCompleteCallbackInfo info)
		{
			PlayFileCallback obj = this.playCompleteHandler;
			if (obj != null)
			{
				obj.Invoke(info.result, info.file_path);
			}
		}

		/// <summary>
		/// Picks one event by priority: StreamingSpeechTranslated if it has subscribers, else
		/// StreamingSpeechCompleted, else TextToSpeechCompleted. Only the last of these receives
		/// target_text, and the middle one receives no audit_result.
		/// </summary>
		public void Obf_JnA(PTTSpeech2TextCallbackInfo info)
		{
			if (this.speechToTextAuditHandler != null)
			{
				SpeechToTextAuditCallback obj = this.speechToTextAuditHandler;
				if (obj != null)
				{
					obj.Invoke(info.result, info.file_id, info.text, info.audit_result);
				}
			}
			else if (this.speechToTextHandler != null)
			{
				SpeechToTextCallback obj2 = this.speechToTextHandler;
				if (obj2 != null)
				{
					obj2.Invoke(info.result, info.file_id, info.text);
				}
			}
			else
			{
				SpeechTranslateCallback obj3 = this.speechToTextTranslateHandler;
				if (obj3 != null)
				{
					obj3.Invoke(info.result, info.file_id, info.text, info.audit_result, info.target_text);
				}
			}
		}

		/// <summary>
		/// Raises StreamingSpeechTranslateRunning; Obf_KnA below raises StreamingSpeechRunning from
		/// the same info type, so the caller, not the info contents, decides which one fires.
		/// </summary>
		public void Obf_knA(PTTStreamingRecognitionCallbackInfo info)
		{
			StreamingRecognitionCallback obj = this.secondaryStreamingRecognitionHandler;
			if (obj != null)
			{
				obj.Invoke(info.result, info.file_id, info.file_path, info.text, info.slice_type, info.index);
			}
		}

		public void Obf_KnA(PTTStreamingRecognitionCallbackInfo info)
		{
			StreamingRecognitionCallback obj = this.streamingRecognitionHandler;
			if (obj != null)
			{
				obj.Invoke(info.result, info.file_id, info.file_path, info.text, info.slice_type, info.index);
			}
		}

		/// <summary>
		/// Raises RecordingStateChanged with the code and message exactly as given.
		/// </summary>
		public void Obf_lnA(int code, string message)
		{
			TextTranslateCallback obj = this.resultMessageHandler;
			if (obj != null)
			{
				obj.Invoke(code, message);
			}
		}

		/// <summary>
		/// Raises ErrorOccurred with both codes and the message unchanged.
		/// </summary>
		public void Obf_LnA(int code, int subCode, string message)
		{
			DownloadFileCallback obj = this.resultCodeMessageHandler;
			if (obj != null)
			{
				obj.Invoke(code, subCode, message);
			}
		}
	}
	/// <summary>
	/// Takes the Obf_RD as a constructor argument instead of looking it up, reads its handle once,
	/// and forwards each RoomBase override to a static Obf_oD call with that handle first.
	/// </summary>
	public class Obf_SD : RoomBase
	{
		private IntPtr contextHandle = IntPtr.Zero;

		public Obf_SD(Obf_RD tmgContext)
		{
			this.contextHandle = tmgContext.Obf_bnA();
		}

		public override int ChangeRoomType(ITMGRoomType roomType)
		{
			return Obf_oD.Obf_bMA(this.contextHandle, (int)roomType);
		}

		public override int GetRoomType()
		{
			return Obf_oD.Obf_BMA(this.contextHandle);
		}

		public override int StartRoomSharing(string first, string second)
		{
			return Obf_oD.Obf_cMA(this.contextHandle, first, second);
		}

		public override int StopRoomSharing()
		{
			return Obf_oD.Obf_CMA(this.contextHandle);
		}

		public override int SwitchRoom(string first, string second)
		{
			return Obf_oD.Obf_dMA(this.contextHandle, first, second);
		}

		public override int SendCustomData(byte[] data, int first, int second)
		{
			return Obf_oD.Obf_DMA(this.contextHandle, data, first, second);
		}

		public override int StopSendCustomData()
		{
			return Obf_oD.Obf_eMA(this.contextHandle);
		}

		/// <summary>
		/// The constant 3 follows the four arrays; their lengths are not checked against it on the
		/// managed side.
		/// </summary>
		public override int UpdateSelfPosition(float[] first, float[] second, float[] third, float[] fourth)
		{
			return Obf_oD.Obf_FMA(this.contextHandle, first, second, third, fourth, 3);
		}

		public override int UpdateAudioReceiveRange(float value)
		{
			return Obf_oD.Obf_EMA(this.contextHandle, value);
		}

		public override int UpdateAudioSendRange(float value)
		{
			return Obf_oD.Obf_fMA(this.contextHandle, value);
		}

		public override int UpdateOtherPosition(string text, float[] values)
		{
			// As in UpdateSelfPosition, the 3 gives the element count of values to the native side.
			return Obf_oD.Obf_gMA(this.contextHandle, text, values, 3);
		}

		public override int SetUserAudioMode(string text, int value)
		{
			return Obf_oD.Obf_GMA(this.contextHandle, text, value);
		}

		/// <summary>
		/// Marshal.PtrToStringAnsi copies the native ANSI string into a managed string and yields
		/// null for a zero pointer; the native memory is not freed here.
		/// </summary>
		public override string GetQualityTips()
		{
			return Marshal.PtrToStringAnsi(Obf_oD.Obf_AMA(this.contextHandle));
		}
	}
	public class Obf_tD
	{
		/// <summary>
		/// The DllImport attribute below uses the literal rather than this constant, so changing
		/// the constant does not retarget the import.
		/// </summary>
		public const string Obf_YFA = "gmesdk";

		/// <summary>
		/// Cdecl import: the three strings are marshalled as ANSI LPStr, and the native side writes
		/// its output into the StringBuilder, limited by bufferSize.
		/// </summary>
		[DllImport("gmesdk", EntryPoint = "QAVSDK_AuthBuffer_GenAuthBuffer", CallingConvention = CallingConvention.Cdecl)]
		private static extern int GenAuthBuffer(int value, [MarshalAs(UnmanagedType.LPStr)] string first, [MarshalAs(UnmanagedType.LPStr)] string second, [MarshalAs(UnmanagedType.LPStr)] string third, StringBuilder buffer, int bufferSize);

		/// <summary>
		/// Calls Obf_MD.Obf_fmA before every import call. The native int return is not passed on,
		/// so callers see only the buffer text, and output longer than 1023 characters cannot fit
		/// the 1024 capacity.
		/// </summary>
		public static string Obf_mnA(int value, string first, string second, string third)
		{
			Obf_MD.Obf_fmA();
			int bufferSize = 1024;
			StringBuilder stringBuilder = new StringBuilder(bufferSize);
			GenAuthBuffer(value, first, second, third, stringBuilder, bufferSize);
			return stringBuilder.ToString();
		}
	}
}
