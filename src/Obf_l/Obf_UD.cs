/*
 * Declares an abstract contract with no fields and no bodies, so a concrete subclass must
 * implement every member, and the protected constructor lets only subclasses create instances.
 * Many members are setters that take a bool, int, float or string and return an int, often beside
 * a parameterless getter that returns an int or bool. Others hand back device lists or one Device
 * through out parameters, take an AudioFrame by ref, choose an ITMG_AUDIO_ROUTE, or register an
 * IAudioFrameListener.
 */
using VoiceChat;
using GME;
using System.Collections.Generic;

namespace Obf_l
{
	public abstract class Obf_UD
	{
		protected Obf_UD()
		{
		}

		public abstract int Obf_WdD(bool enabled);

		public abstract int Obf_xdD();

		public abstract int Obf_XdD(bool enabled);

		public abstract int Obf_ydD();

		public abstract int Obf_SdD(bool enabled);

		public abstract bool Obf_TdD();

		public abstract int Obf_tdD(bool enabled);

		public abstract bool Obf_udD();

		public abstract int Obf_UdD(bool enabled);

		public abstract bool Obf_VdD();

		public abstract int Obf_vdD(bool enabled);

		public abstract bool Obf_wdD();

		public abstract int Obf_YdD(int value);

		public abstract int Obf_zdD();

		public abstract int Obf_ZdD(int value);

		public abstract int Obf_aDD();

		public abstract int Obf_ADD(string text, int value);

		public abstract int Obf_bDD(string text);

		public abstract int Obf_BDD(bool enabled);

		public abstract int Obf_cDD(string text);

		public abstract int Obf_CDD(string text);

		public abstract bool Obf_dDD(string text);

		public abstract int Obf_MDD(string text);

		public abstract int Obf_nDD(bool enabled);

		public abstract bool Obf_NDD();

		public abstract int Obf_DDD();

		/// <summary>
		/// The list comes back through out, separate from the int return, so an implementation must
		/// assign it on every path that returns, including failure.
		/// </summary>
		public abstract int Obf_eDD(out List<Device> items, int count);

		public abstract int Obf_EDD(string text);

		public abstract int Obf_fDD(out Device item);

		public abstract int Obf_FDD();

		public abstract int Obf_gDD(out List<Device> items, int count);

		public abstract int Obf_GDD(string text);

		public abstract int Obf_hDD(out Device item);

		public abstract int Obf_oDD(bool enabled);

		public abstract int Obf_ODD(ITMG_AUDIO_ROUTE route);

		/// <summary>
		/// Passed by ref, so an implementation can change or replace the caller's variable rather
		/// than work on a copy.
		/// </summary>
		public abstract int Obf_pDD(ref AudioFrame info);

		public abstract int Obf_PDD(bool enabled);

		public abstract int Obf_qDD(ref AudioFrame info);

		public abstract int Obf_HDD(float value);

		public abstract int Obf_iDD();

		public abstract int Obf_IDD();

		public abstract int Obf_jDD();

		public abstract int Obf_JDD();

		public abstract int Obf_kDD(string text);

		public abstract int Obf_KDD(int value);

		public abstract int Obf_lDD();

		public abstract int Obf_LDD(string text);

		public abstract int Obf_mDD();

		/// <summary>
		/// This is the only member with no int or bool result.
		/// </summary>
		public abstract void Obf_QDD(IAudioFrameListener target);
	}
}
