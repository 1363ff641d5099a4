/*
 * Defines the abstract voice-message API: recording, uploading, downloading, playback,
 * speech-to-text, streaming recognition, translation and text-to-speech methods that each return
 * an int, plus events typed by VoiceChat delegates. Subclasses supply every member. Callers obtain
 * an instance through the static GetInstance, which forwards to Obf_VD.Obf_nnA().Obf_VeD().
 */
using VoiceChat;
namespace Obf_l
{
	public abstract class VoiceMessageBase
	{
		/// <summary>
		/// Each handler must match the delegate type written in that event's declaration.
		/// </summary>
		public abstract event NotifyCallback RecordFileCompleted;

		public abstract event RecordCompleteCallback UploadFileCompleted;

		public abstract event StreamUploadCallback DownloadFileCompleted;

		public abstract event UploadFileCallback PlayFileCompleted;

		public abstract event PlayFileCallback SpeechToTextCompleted;

		public abstract event SpeechToTextCallback StreamingSpeechCompleted;

		public abstract event StreamingRecognitionCallback StreamingSpeechRunning;

		/// <summary>
		/// Shares delegate type StreamingRecognitionCallback with StreamingSpeechRunning, so one
		/// handler method can subscribe to both events.
		/// </summary>
		public abstract event StreamingRecognitionCallback StreamingSpeechTranslateRunning;

		public abstract event UploadFileAuditCallback SpeechToTextTranslated;

		public abstract event SpeechToTextAuditCallback StreamingSpeechTranslated;

		public abstract event SpeechTranslateCallback TextToSpeechCompleted;

		public abstract event TextTranslateCallback RecordingStateChanged;

		public abstract event DownloadFileCallback ErrorOccurred;

		/// <summary>
		/// Evaluates the same chain as GetInstance once, when the type is first initialized, and
		/// discards the result. That work therefore runs before any static member of this class is
		/// used.
		/// </summary>
		static VoiceMessageBase()
		{
			Obf_VD.Obf_nnA().Obf_VeD();
		}

		/// <summary>
		/// Protected, so only subclasses can be constructed.
		/// </summary>
		protected VoiceMessageBase()
		{
		}

		/// <summary>
		/// The chain is evaluated again on every call, and Obf_VeD decides whether the same object
		/// comes back each time.
		/// </summary>
		public static VoiceMessageBase GetInstance()
		{
			return Obf_VD.Obf_nnA().Obf_VeD();
		}

		public abstract int StartRecording(string p0);

		public abstract int SetMaxMessageLength(int p0);

		public abstract int StartRecordingWithStreamingRecognition(string p0);

		public abstract int StopRecording();

		public abstract int CancelRecording();

		public abstract int UploadRecordedFile(string p0);

		public abstract int DownloadRecordedFile(string p0, string p1);

		public abstract int PlayRecordedFile(string p0);

		/// <summary>
		/// This overload adds a GME.ITMG_VOICE_TYPE argument. The one-argument form leaves that
		/// choice to the implementation.
		/// </summary>
		public abstract int PlayRecordedFile(string p0, GME.ITMG_VOICE_TYPE p1);

		public abstract int StopPlayFile();

		public abstract int GetFileSize(string p0);

		public abstract int SpeechToText(string p0, string p1);

		public abstract int SpeechToText(string p0, string p1, string p2);

		public abstract int TranslateSpeech(string p0, string p1, string p2);

		public abstract int GetVoiceFileDuration(string p0);

		public abstract int ApplyAuthBuffer(string p0);

		public abstract int StartStreamingRecognition(string p0);

		public abstract int StartStreamingRecognitionWithLanguage(string p0, string p1);

		public abstract int StartStreamingRecognitionWithTranslation(string p0, string p1, string p2);

		public abstract int DeleteRecordedFile(string p0);

		public abstract int TextToSpeech(int p0, string p1, string p2, string p3, float p4);
	}
}
