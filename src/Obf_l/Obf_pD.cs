/*
 * Implements the audio-control operations of Obf_UD by forwarding each call to the Obf_ID native
 * declarations, using the context pointer taken from Obf_RD at construction. Most methods pass
 * their arguments straight through. The combined enable methods switch a device half and then a
 * stream half and merge the two statuses, and the combined state queries report 1 only when both
 * halves are on. Device queries fill a StringBuilder from native code and parse it into Device
 * objects. Obf_QDD stores an audio-frame listener and registers or clears the Obf_OD static
 * callbacks.
 */
using VoiceChat;
using System;
using System.Collections.Generic;
using System.Text;
using GME;
using UnityEngine;

namespace Obf_l
{
	public class Obf_pD : Obf_UD
	{
		/// <summary>
		/// Read once in the constructor and passed as the first argument to every native call; it
		/// is not refreshed afterwards.
		/// </summary>
		private IntPtr contextPtr = IntPtr.Zero;

		/// <summary>
		/// Listener for audio-frame events, set by Obf_QDD; assigning this field directly skips the
		/// native callback registration that Obf_QDD performs.
		/// </summary>
		public IAudioFrameListener Obf_eFA;

		/// <summary>
		/// Buffer size for a single device entry; the list methods use the same 512 per entry when
		/// sizing their buffers.
		/// </summary>
		private const uint MaxEntryLength = 512u;

		public Obf_pD(Obf_RD tmgContext)
		{
			contextPtr = tmgContext.Obf_bnA();
		}

		~Obf_pD()
		{
		}

		public override int Obf_SdD(bool enable)
		{
			Debug.LogFormat("EnableMic GMEUnity_EnableAudioCaptureDevice start");
			return Obf_ID.Obf_WlA(contextPtr, enable);
		}

		public override int Obf_tdD(bool enable)
		{
			return Obf_ID.Obf_YlA(contextPtr, enable);
		}

		public override bool Obf_TdD()
		{
			return Obf_ID.Obf_XlA(contextPtr);
		}

		public override bool Obf_udD()
		{
			return Obf_ID.Obf_ZlA(contextPtr);
		}

		public override int Obf_UdD(bool enable)
		{
			return Obf_ID.Obf_xlA(contextPtr, enable);
		}

		public override int Obf_vdD(bool enable)
		{
			return Obf_ID.Obf_zlA(contextPtr, enable);
		}

		public override bool Obf_VdD()
		{
			return Obf_ID.Obf_ylA(contextPtr);
		}

		public override bool Obf_wdD()
		{
			return Obf_ID.Obf_aLA(contextPtr);
		}

		/// <summary>
		/// Always runs both Obf_SdD and Obf_UdD, even when the first fails. Returns Obf_TD.Obf_zFA
		/// when both return it, and otherwise the device status takes priority: device 5 with
		/// stream 7 gives 5, and device Obf_zFA with stream 7 gives 7.
		/// </summary>
		public override int Obf_WdD(bool enable)
		{
			int deviceResult = Obf_SdD(enable);
			int streamResult = Obf_UdD(enable);
			if (deviceResult == Obf_TD.Obf_zFA && streamResult == Obf_TD.Obf_zFA)
			{
				return Obf_TD.Obf_zFA;
			}
			if (deviceResult != Obf_TD.Obf_zFA)
			{
				return deviceResult;
			}
			return streamResult;
		}

		public override int Obf_xdD()
		{
			// Short-circuits, so Obf_VdD is not queried when Obf_TdD is false; 1 means both are
			// on.
			if (!Obf_TdD() || !Obf_VdD())
			{
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// Merges the two statuses the same way as Obf_WdD, with Obf_tdD as the device half and
		/// Obf_vdD as the stream half.
		/// </summary>
		public override int Obf_XdD(bool enable)
		{
			int deviceResult = Obf_tdD(enable);
			int streamResult = Obf_vdD(enable);
			if (deviceResult == Obf_TD.Obf_zFA && streamResult == Obf_TD.Obf_zFA)
			{
				return Obf_TD.Obf_zFA;
			}
			if (deviceResult != Obf_TD.Obf_zFA)
			{
				return deviceResult;
			}
			return streamResult;
		}

		public override int Obf_ydD()
		{
			if (!Obf_udD() || !Obf_wdD())
			{
				return 0;
			}
			return 1;
		}

		public override int Obf_YdD(int volume)
		{
			return Obf_ID.Obf_ALA(contextPtr, volume);
		}

		public override int Obf_zdD()
		{
			return Obf_ID.Obf_bLA(contextPtr);
		}

		public override int Obf_ZdD(int volume)
		{
			return Obf_ID.Obf_BLA(contextPtr, volume);
		}

		public override int Obf_aDD()
		{
			return Obf_ID.Obf_cLA(contextPtr);
		}

		public override int Obf_ADD(string openId, int volume)
		{
			return Obf_ID.Obf_CLA(contextPtr, openId, volume);
		}

		public override int Obf_bDD(string openId)
		{
			return Obf_ID.Obf_dLA(contextPtr, openId);
		}

		public override int Obf_BDD(bool enable)
		{
			return Obf_ID.Obf_DLA(contextPtr, enable);
		}

		public override int Obf_cDD(string openId)
		{
			return Obf_ID.Obf_eLA(contextPtr, openId);
		}

		public override int Obf_CDD(string openId)
		{
			return Obf_ID.Obf_ELA(contextPtr, openId);
		}

		public override bool Obf_dDD(string openId)
		{
			return Obf_ID.Obf_fLA(contextPtr, openId);
		}

		public override int Obf_DDD()
		{
			return Obf_ID.Obf_GLA(contextPtr);
		}

		/// <summary>
		/// A count of zero or less returns -1 with an empty list, before any native call is made.
		/// The native reply must contain exactly count entries separated by '~', and each entry
		/// must split on '$' into two fields; for count 2, "a$b~c$d" yields two devices. Any
		/// mismatch returns -1, and by then devices may already hold the entries parsed before the
		/// bad one.
		/// </summary>
		public override int Obf_eDD(out List<Device> devices, int count)
		{
			devices = new List<Device>();
			if (count <= 0)
			{
				return -1;
			}
			// Capacity is 512 per entry, and the same total is passed to native code as the buffer
			// limit.
			StringBuilder stringBuilder = new StringBuilder(count * 512);
			int result = Obf_ID.Obf_hLA(contextPtr, stringBuilder, count, (uint)(count * 512));
			if (result != 0 || stringBuilder == null)
			{
				return -1;
			}
			string[] entries = stringBuilder.ToString().Split('~');
			if (entries.Length != count)
			{
				return -1;
			}
			for (int i = 0; i < count; i++)
			{
				string[] parts = entries[i].Split('$');
				if (parts == null || parts.Length != 2)
				{
					return -1;
				}
				devices.Add(new Device(parts[0], parts[1]));
			}
			// result is 0 here, because any nonzero result already returned -1.
			return result;
		}

		public override int Obf_EDD(string deviceId)
		{
			return Obf_ID.Obf_HLA(contextPtr, deviceId);
		}

		/// <summary>
		/// If the native call fails, or the reply is not exactly one '$'-separated pair, device is
		/// set to two empty strings and -1 is returned.
		/// </summary>
		public override int Obf_fDD(out Device device)
		{
			StringBuilder stringBuilder = new StringBuilder(512);
			int result = Obf_ID.Obf_iLA(contextPtr, stringBuilder, MaxEntryLength);
			if (result != 0 || stringBuilder == null)
			{
				device = new Device("", "");
				return -1;
			}
			string[] parts = stringBuilder.ToString().Split('$');
			if (parts == null || parts.Length != 2)
			{
				device = new Device("", "");
				return -1;
			}
			device = new Device(parts[0], parts[1]);
			return result;
		}

		public override int Obf_FDD()
		{
			return Obf_ID.Obf_ILA(contextPtr);
		}

		/// <summary>
		/// Uses the same buffer sizing and '~'/'$' parsing as Obf_eDD, but reads its list through
		/// Obf_jLA.
		/// </summary>
		public override int Obf_gDD(out List<Device> devices, int count)
		{
			devices = new List<Device>();
			if (count <= 0)
			{
				return -1;
			}
			StringBuilder stringBuilder = new StringBuilder(count * 512);
			int result = Obf_ID.Obf_jLA(contextPtr, stringBuilder, count, (uint)(count * 512));
			if (result != 0 || stringBuilder == null)
			{
				return -1;
			}
			string[] entries = stringBuilder.ToString().Split('~');
			if (entries.Length != count)
			{
				return -1;
			}
			for (int i = 0; i < count; i++)
			{
				string[] parts = entries[i].Split('$');
				if (parts == null || parts.Length != 2)
				{
					return -1;
				}
				devices.Add(new Device(parts[0], parts[1]));
			}
			return result;
		}

		public override int Obf_GDD(string deviceId)
		{
			return Obf_ID.Obf_JLA(contextPtr, deviceId);
		}

		/// <summary>
		/// Works like Obf_fDD but queries Obf_kLA; a failure gives two empty strings and -1.
		/// </summary>
		public override int Obf_hDD(out Device device)
		{
			StringBuilder stringBuilder = new StringBuilder(512);
			int result = Obf_ID.Obf_kLA(contextPtr, stringBuilder, MaxEntryLength);
			if (result != 0 || stringBuilder == null)
			{
				device = new Device("", "");
				return -1;
			}
			string[] parts = stringBuilder.ToString().Split('$');
			if (parts == null || parts.Length != 2)
			{
				device = new Device("", "");
				return -1;
			}
			device = new Device(parts[0], parts[1]);
			return result;
		}

		public override int Obf_HDD(float value)
		{
			return Obf_ID.Obf_KLA(contextPtr, value);
		}

		public override int Obf_iDD()
		{
			return Obf_ID.Obf_lLA(contextPtr);
		}

		public override int Obf_IDD()
		{
			return Obf_ID.Obf_LLA(contextPtr);
		}

		public override int Obf_jDD()
		{
			return Obf_ID.Obf_mLA(contextPtr);
		}

		public override int Obf_JDD()
		{
			return Obf_ID.Obf_MLA(contextPtr);
		}

		public override int Obf_kDD(string path)
		{
			return Obf_ID.Obf_nLA(contextPtr, path);
		}

		public override int Obf_KDD(int value)
		{
			return Obf_ID.Obf_NLA(contextPtr, value);
		}

		public override int Obf_lDD()
		{
			return Obf_ID.Obf_oLA(contextPtr);
		}

		public override int Obf_LDD(string path)
		{
			return Obf_ID.Obf_OLA(contextPtr, path);
		}

		public override int Obf_mDD()
		{
			return Obf_ID.Obf_pLA(contextPtr);
		}

		/// <summary>
		/// Makes no native call and ignores value; it always reports Obf_TD.Obf_zFA.
		/// </summary>
		public override int Obf_MDD(string value)
		{
			return Obf_TD.Obf_zFA;
		}

		public override int Obf_nDD(bool enable)
		{
			return Obf_ID.Obf_FLA(contextPtr, enable);
		}

		public override bool Obf_NDD()
		{
			if (Obf_ID.Obf_gLA(contextPtr) != 0)
			{
				return true;
			}
			return false;
		}

		public override int Obf_oDD(bool enable)
		{
			return Obf_ID.Obf_PLA(contextPtr, enable);
		}

		public override int Obf_ODD(ITMG_AUDIO_ROUTE route)
		{
			// The route enum crosses to native code as its integer value.
			return Obf_ID.Obf_qLA(contextPtr, (int)route);
		}

		public override int Obf_pDD(ref AudioFrame config)
		{
			// config is passed by reference, so the native side works on the caller's struct
			// rather than on a separate value.
			return Obf_ID.Obf_QLA(contextPtr, ref config);
		}

		public override int Obf_PDD(bool enable)
		{
			return Obf_ID.Obf_rLA(contextPtr, enable);
		}

		public override int Obf_qDD(ref AudioFrame config)
		{
			return Obf_ID.Obf_RLA(contextPtr, ref config);
		}

		/// <summary>
		/// Stores handler first, then registers the five Obf_OD static methods as native callbacks.
		/// A null handler clears all five in one call.
		/// </summary>
		public override void Obf_QDD(IAudioFrameListener handler)
		{
			Obf_eFA = handler;
			if (handler == null)
			{
				Obf_ID.Obf_sLA(contextPtr, null, null, null, null, null);
			}
			else
			{
				Obf_ID.Obf_sLA(contextPtr, Obf_OD.Obf_hMA, Obf_OD.Obf_HMA, Obf_OD.Obf_iMA, Obf_OD.Obf_IMA, Obf_OD.Obf_jMA);
			}
		}
	}
}
