/*
 * Declares the abstract root object: eight abstract events typed by room, member, quality, network
 * and notify callback delegates, plus abstract members that return the RoomBase, VoiceMessageBase,
 * Obf_UD and Obf_vD objects, so callers reach each part through one instance. The static Obf_nnA
 * and Obf_NnA do no work of their own and forward to Obf_RD.Obf_AnA and Obf_RD.Obf_anA, so the
 * concrete instance comes from Obf_RD.
 */
using VoiceChat;
using GME;

namespace Obf_l
{
	public abstract class Obf_VD
	{
		public abstract event RoomExitCallback Obf_a;

		public abstract event RoomDisconnectedCallback Obf_A;

		public abstract event RoomResultCallback Obf_b;

		public abstract event MemberEventCallback Obf_B;

		public abstract event RoomTypeChangedCallback Obf_c;

		public abstract event QualityReportCallback Obf_C;

		public abstract event NetworkQualityCallback Obf_d;

		public abstract event EventNotifyCallback Obf_D;

		/// <summary>
		/// Obf_RD.Obf_AnA decides whether repeated calls return the same object; nothing here
		/// caches it.
		/// </summary>
		public static Obf_VD Obf_nnA()
		{
			return Obf_RD.Obf_AnA();
		}

		public static void Obf_NnA(string text)
		{
			Obf_RD.Obf_anA(text);
		}

		protected Obf_VD()
		{
		}

		public abstract int Obf_seD();

		public abstract bool Obf_reD();

		public abstract int Obf_OeD(int first, int second);

		public abstract int Obf_peD(string text);

		public abstract string Obf_PeD();

		public abstract string Obf_neD();

		public abstract void Obf_NeD(string text);

		public abstract int Obf_leD(bool enabled);

		public abstract RoomBase Obf_SeD();

		public abstract VoiceMessageBase Obf_VeD();

		public abstract Obf_UD Obf_UeD();

		public abstract Obf_vD Obf_veD();

		/// <summary>
		/// Returns another Obf_VD; Obf_jeD below takes one as its argument.
		/// </summary>
		public abstract Obf_VD Obf_IeD();

		public abstract int Obf_JeD();

		public abstract int Obf_KeD();

		public abstract int Obf_MeD();

		public abstract int Obf_qeD(int value);

		public abstract int Obf_WeD(int value);

		public abstract int Obf_ReD(string first, ITMGRoomType roomType, string second);

		public abstract int Obf_TeD(string first, string second);

		public abstract int Obf_LeD(string first, string second);

		public abstract int Obf_meD(ITMG_APP_SCENE scene);

		public abstract void Obf_jeD(Obf_VD context);

		public abstract int Obf_keD();

		public abstract GME.ITMG_MIC_PERMISSION Obf_ueD();

		public abstract string Obf_teD(string text);

		public abstract int Obf_QeD(GME.ITMG_AUDIO_MEMBER_ROLE role);

		public abstract int Obf_weD(GME.ITMG_RANGE_AUDIO_MODE mode);

		public abstract void Obf_oeD(string text);
	}
}
