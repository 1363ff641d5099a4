/*
 * Declares an abstract contract with six events typed by sound start, progress, finish, stop and
 * record delegates, and int-returning abstract methods, most of them taking an int id first. A few
 * take no id and instead take a voice type, karaoke type, recording content or string. It holds no
 * state; a subclass supplies every body, and Obf_VD exposes an instance through its abstract
 * Obf_veD.
 */
using VoiceChat;
using GME;

namespace Obf_l
{
	public abstract class Obf_vD
	{
		public abstract event SoundStartedCallback Obf_a;
		public abstract event SoundProgressCallback Obf_A;
		public abstract event SoundFinishedCallback Obf_b;
		public abstract event SoundStoppedCallback Obf_B;
		public abstract event RecordFinishedCallback Obf_c;
		public abstract event RecordEventCallback Obf_C;

		protected Obf_vD()
		{
		}

		/// <summary>
		/// This is the only member that takes an id together with a string.
		/// </summary>
		public abstract int Obf_beD(int id, string text, int value);

		public abstract int Obf_CeD(int id);

		public abstract int Obf_BeD(int id);

		public abstract int Obf_ceD(int id);

		public abstract int Obf_GeD(int id);

		public abstract int Obf_AeD(int id);

		public abstract int Obf_XDD(int id, int value);

		public abstract int Obf_yDD(int id);

		public abstract int Obf_YDD(int id, int value);

		public abstract int Obf_zDD(int id);

		public abstract int Obf_xDD(int id, float value);

		public abstract int Obf_ZDD(int id);

		public abstract int Obf_aeD(int id);

		public abstract int Obf_deD(int id, int value);

		public abstract int Obf_DeD(int id, bool enabled);

		public abstract int Obf_eeD(int id, bool enabled);

		public abstract int Obf_FeD(ITMG_VOICE_TYPE voiceType);

		public abstract int Obf_geD(ITMG_KARAOKE_TYPE karaokeType);

		public abstract int Obf_EeD(string text, ITMG_AUDIO_RECORDING_CONTENT content);

		public abstract int Obf_feD();

		public abstract int Obf_heD(string text);

		public abstract int Obf_HeD();

		public abstract int Obf_ieD(int value);
	}
}
