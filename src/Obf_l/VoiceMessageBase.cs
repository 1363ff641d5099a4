namespace Obf_l
{
	/// <summary>
	/// Every member is abstract and the constructor protected, so behavior comes only from a
	/// subclass, reached through GetInstance.
	/// </summary>
	public abstract class VoiceMessageBase
	{
		public abstract event Obf_Fe RecordFileCompleted;

		public abstract event Obf_ge UploadFileCompleted;

		public abstract event Obf_Ge DownloadFileCompleted;

		public abstract event Obf_he PlayFileCompleted;

		public abstract event Obf_ie SpeechToTextCompleted;

		public abstract event Obf_Ie StreamingSpeechCompleted;

		public abstract event Obf_ke StreamingSpeechRunning;

		/// <summary>
		/// Shares delegate type Obf_ke with StreamingSpeechRunning, so one handler method can
		/// subscribe to both events.
		/// </summary>
		public abstract event Obf_ke StreamingSpeechTranslateRunning;

		public abstract event Obf_He SpeechToTextTranslated;

		public abstract event Obf_je StreamingSpeechTranslated;

		public abstract event Obf_Je TextToSpeechCompleted;

		public abstract event Obf_Ke RecordingStateChanged;

		public abstract event Obf_le ErrorOccurred;

		/// <summary>
		/// Makes the same call as GetInstance once, before the type is first used; the returned
		/// value is discarded here.
		/// </summary>
		static VoiceMessageBase()
		{
			Obf_VD.Obf_nnA().Obf_VeD();
		}

		protected VoiceMessageBase()
		{
		}

		/// <summary>
		/// Nothing here caches the result; each call repeats the chain.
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
