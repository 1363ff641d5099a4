/*
 * Wraps one native voice context handle in a managed object and forwards calls to the native layer
 * in Obf_nD, always passing this instance's handle. A single main instance is created lazily by
 * Obf_AnA, and only that main instance can create and destroy sub instances. Obf_LeD adds an
 * instance to a static handle-to-instance table, so code holding only a native handle can find the
 * managed object through Obf_BnA. That code then calls the public dispatch methods at the end,
 * which turn callback info structures into invocations of the matching events. Room, audio and
 * effect helper objects are created on first request and cached per instance.
 */
using VoiceChat;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GME;

namespace Obf_l
{
	public class Obf_RD : Obf_VD
	{
		/// <summary>
		/// Backing delegate fields for the eight events. Each field is read by exactly one dispatch
		/// method at the bottom of the class.
		/// </summary>
		private RoomExitCallback firstResultHandler;

		private RoomDisconnectedCallback noArgumentHandler;

		private RoomResultCallback secondResultHandler;

		private MemberEventCallback userInfoUpdateHandler;

		private RoomTypeChangedCallback extraEventHandler;

		private QualityReportCallback auxiliaryHandler;

		private NetworkQualityCallback networkQualityHandler;

		private EventNotifyCallback codeMessageHandler;

		/// <summary>
		/// These three helpers are created on first request by Obf_cnA, Obf_CnA and Obf_dnA. Each
		/// receives this instance, so it works against this instance's handle.
		/// </summary>
		private Obf_SD roomApi;

		private Obf_pD audioApi;

		private Obf_PD effectApi;

		/// <summary>
		/// Set once by Obf_AnA. Obf_IeD and Obf_jeD compare against it, so only this object may
		/// create or destroy sub instances.
		/// </summary>
		private static Obf_RD mainContext = null;

		/// <summary>
		/// Assigned in the constructor from Obf_FmA and zeroed in the finalizer. Every forwarding
		/// method passes it unchanged.
		/// </summary>
		private IntPtr nativeHandle;

		/// <summary>
		/// Holds strong references. While an instance is listed here it stays reachable, so its
		/// finalizer cannot run.
		/// </summary>
		public static Dictionary<IntPtr, Obf_RD> Obf_pFA = new Dictionary<IntPtr, Obf_RD>();

		/// <summary>
		/// Guards every read and write of Obf_pFA, since lookups through Obf_BnA may run on another
		/// thread than registration.
		/// </summary>
		private static readonly object registryLock = new object();

		static Obf_RD()
		{
			// The static constructor runs before any instance is built or any static member is
			// used. This ensures Obf_MD.Obf_fmA has run before the first native handle is
			// requested.
			Obf_MD.Obf_fmA();
		}

		public static void Obf_anA(string text)
		{
		}

		public static Obf_RD Obf_AnA()
		{
			// An unguarded check-then-create. After the first call, every later call returns the
			// same object.
			if (mainContext == null)
			{
				mainContext = new Obf_RD(mainInstance: true);
			}
			return mainContext;
		}

		public IntPtr Obf_bnA()
		{
			return nativeHandle;
		}

		/// <summary>
		/// Private, so instances come only from Obf_AnA (main) or Obf_IeD (sub). Each constructor
		/// call logs its kind and obtains a fresh native handle.
		/// </summary>
		private Obf_RD(bool mainInstance)
		{
			if (mainInstance)
			{
				Obf_nD.Obf_omA(2, "Unity Main TMGContext created");
			}
			else
			{
				Obf_nD.Obf_omA(2, "Unity Sub TMGContext created");
			}
			nativeHandle = Obf_nD.Obf_FmA();
		}

		~Obf_RD()
		{
			// Passes the handle back to the native layer when the object is collected, then zeroes
			// it.
			Obf_nD.Obf_gmA(nativeHandle);
			nativeHandle = IntPtr.Zero;
		}

		public static Obf_RD Obf_BnA(IntPtr handle)
		{
			Obf_RD value;
			lock (registryLock)
			{
				// If the handle was never registered, or was removed by Obf_jeD, TryGetValue
				// leaves value null, and the caller receives null.
				Obf_pFA.TryGetValue(handle, out value);
			}
			return value;
		}

		public override Obf_VD Obf_IeD()
		{
			// A sub instance calling this gets null rather than a nested sub instance. A new sub
			// instance is not in Obf_pFA until its own Obf_LeD runs.
			if (mainContext != this)
			{
				return null;
			}
			return new Obf_RD(mainInstance: false);
		}

		public override void Obf_jeD(Obf_VD subInstance)
		{
			Obf_nD.Obf_omA(2, "Unity DestroySubInstance");
			// Returns silently in three cases: when called on a sub instance, when given null, or
			// when given an Obf_VD that is not an Obf_RD.
			if (mainContext != this || subInstance == null)
			{
				return;
			}
			if (!(subInstance is Obf_RD { nativeHandle: var subHandle }))
			{
				return;
			}
			// Calls the same native routine as Obf_MeD, but on the sub handle, and then drops the
			// sub from the lookup table.
			Obf_nD.Obf_jmA(subHandle);
			lock (registryLock)
			{
				if (Obf_pFA.ContainsKey(subHandle))
				{
					Obf_pFA.Remove(subHandle);
				}
			}
		}

		public override int Obf_JeD()
		{
			return Obf_nD.Obf_HmA(nativeHandle);
		}

		public override int Obf_keD()
		{
			return Obf_nD.Obf_imA(nativeHandle);
		}

		public override int Obf_KeD()
		{
			return Obf_nD.Obf_ImA(nativeHandle);
		}

		public override int Obf_leD(bool enabled)
		{
			return Obf_nD.Obf_qmA(nativeHandle, enabled);
		}

		public override int Obf_LeD(string appId, string userId)
		{
			// Passes Obf_rD.Obf_nMA to the native layer and adds this instance to the table before
			// calling Obf_hmA. This ordering means anything keyed by this handle during or after
			// that call can already resolve it through Obf_BnA. Calling this again does not add a
			// duplicate entry.
			Obf_nD.Obf_smA(nativeHandle, Obf_rD.Obf_nMA);
			lock (registryLock)
			{
				if (!Obf_pFA.ContainsKey(nativeHandle))
				{
					Obf_pFA.Add(nativeHandle, this);
				}
			}
			return Obf_nD.Obf_hmA(nativeHandle, appId, userId);
		}

		public override int Obf_meD(ITMG_APP_SCENE scene)
		{
			return Obf_nD.Obf_JmA(nativeHandle, (int)scene);
		}

		public override int Obf_MeD()
		{
			return Obf_nD.Obf_jmA(nativeHandle);
		}

		public override string Obf_neD()
		{
			// Marshal.PtrToStringAnsi copies the native ANSI text into a managed string, and
			// returns null if the native call returns a zero pointer.
			return Marshal.PtrToStringAnsi(Obf_nD.Obf_pmA(nativeHandle));
		}

		public override void Obf_NeD(string value)
		{
			Obf_nD.Obf_PmA(nativeHandle, value);
		}

		public override void Obf_oeD(string value)
		{
			Obf_nD.Obf_GmA(nativeHandle, value);
		}

		public override int Obf_OeD(int first, int second)
		{
			return Obf_nD.Obf_nmA(nativeHandle, first, second);
		}

		public override int Obf_peD(string value)
		{
			return Obf_nD.Obf_NmA(nativeHandle, value);
		}

		public override string Obf_PeD()
		{
			return Marshal.PtrToStringAnsi(Obf_nD.Obf_OmA(nativeHandle));
		}

		public override int Obf_qeD(int count)
		{
			// Reuses the key/value setter that Obf_TeD exposes, with a fixed key. For example, a
			// count of 5 is sent as the string "5".
			return Obf_nD.Obf_QmA(nativeHandle, "RecvMixStreamCount", Convert.ToString(count));
		}

		public override int Obf_QeD(ITMG_AUDIO_MEMBER_ROLE role)
		{
			return Obf_nD.Obf_kmA(nativeHandle, (int)role);
		}

		public override bool Obf_reD()
		{
			return Obf_nD.Obf_MmA(nativeHandle);
		}

		public override int Obf_ReD(string roomId, ITMGRoomType roomType, string token)
		{
			return Obf_nD.Obf_LmA(nativeHandle, roomId, (int)roomType, token);
		}

		public override int Obf_seD()
		{
			return Obf_nD.Obf_mmA(nativeHandle);
		}

		public override RoomBase Obf_SeD()
		{
			// Returns the same cached Obf_SD that Obf_cnA returns, typed as RoomBase.
			return Obf_cnA();
		}

		public override string Obf_teD(string key)
		{
			return Marshal.PtrToStringAnsi(Obf_nD.Obf_rmA(nativeHandle, key));
		}

		public override int Obf_TeD(string key, string value)
		{
			return Obf_nD.Obf_QmA(nativeHandle, key, value);
		}

		public override ITMG_MIC_PERMISSION Obf_ueD()
		{
			// The native integer is cast directly. A value with no matching enum member still
			// comes through as that raw number.
			return (ITMG_MIC_PERMISSION)Obf_nD.Obf_RmA(nativeHandle);
		}

		public Obf_SD Obf_cnA()
		{
			// The ?? assignment builds the helper once. Later calls return the same object for
			// this instance.
			return roomApi ?? (roomApi = new Obf_SD(this));
		}

		public override Obf_UD Obf_UeD()
		{
			return Obf_CnA();
		}

		public Obf_pD Obf_CnA()
		{
			return audioApi ?? (audioApi = new Obf_pD(this));
		}

		public override Obf_vD Obf_veD()
		{
			return Obf_dnA();
		}

		public Obf_PD Obf_dnA()
		{
			return effectApi ?? (effectApi = new Obf_PD(this));
		}

		public override VoiceMessageBase Obf_VeD()
		{
			// This helper comes from Obf_sD rather than from a field on this instance.
			return Obf_sD.Obf_GnA();
		}

		public override int Obf_weD(ITMG_RANGE_AUDIO_MODE mode)
		{
			return Obf_nD.Obf_KmA(nativeHandle, (int)mode);
		}

		public override int Obf_WeD(int value)
		{
			return Obf_nD.Obf_lmA(nativeHandle, value);
		}

		/// <summary>
		/// Lock-free add/remove. The loop reads the field, builds a combined or reduced delegate,
		/// and CompareExchange stores it only if the field still holds the value just read. If
		/// another thread changed the field in between, the returned value differs, and the loop
		/// retries from that newer value. Without this, two concurrent subscriptions could lose one
		/// handler.
		/// </summary>
		public override event RoomExitCallback Obf_a
		{
			add
			{
				RoomExitCallback current = firstResultHandler;
				RoomExitCallback expected;
				do
				{
					expected = current;
					RoomExitCallback updated = (RoomExitCallback)Delegate.Combine(expected, value);
					current = System.Threading.Interlocked.CompareExchange(ref firstResultHandler, updated, expected);
				}
				while (current != expected);
			}
			remove
			{
				RoomExitCallback current = firstResultHandler;
				RoomExitCallback expected;
				do
				{
					expected = current;
					RoomExitCallback updated = (RoomExitCallback)Delegate.Remove(expected, value);
					current = System.Threading.Interlocked.CompareExchange(ref firstResultHandler, updated, expected);
				}
				while (current != expected);
			}
		}

		/// <summary>
		/// Same compare-and-swap pattern as Obf_a, applied to the no-argument handler field.
		/// </summary>
		public override event RoomDisconnectedCallback Obf_A
		{
			add
			{
				RoomDisconnectedCallback current = noArgumentHandler;
				RoomDisconnectedCallback expected;
				do
				{
					expected = current;
					RoomDisconnectedCallback updated = (RoomDisconnectedCallback)Delegate.Combine(expected, value);
					current = System.Threading.Interlocked.CompareExchange(ref noArgumentHandler, updated, expected);
				}
				while (current != expected);
			}
			remove
			{
				RoomDisconnectedCallback current = noArgumentHandler;
				RoomDisconnectedCallback expected;
				do
				{
					expected = current;
					RoomDisconnectedCallback updated = (RoomDisconnectedCallback)Delegate.Remove(expected, value);
					current = System.Threading.Interlocked.CompareExchange(ref noArgumentHandler, updated, expected);
				}
				while (current != expected);
			}
		}

		public override event RoomResultCallback Obf_b
		{
			add
			{
				RoomResultCallback current = secondResultHandler;
				RoomResultCallback expected;
				do
				{
					expected = current;
					RoomResultCallback updated = (RoomResultCallback)Delegate.Combine(expected, value);
					current = System.Threading.Interlocked.CompareExchange(ref secondResultHandler, updated, expected);
				}
				while (current != expected);
			}
			remove
			{
				RoomResultCallback current = secondResultHandler;
				RoomResultCallback expected;
				do
				{
					expected = current;
					RoomResultCallback updated = (RoomResultCallback)Delegate.Remove(expected, value);
					current = System.Threading.Interlocked.CompareExchange(ref secondResultHandler, updated, expected);
				}
				while (current != expected);
			}
		}

		public override event MemberEventCallback Obf_B
		{
			add
			{
				MemberEventCallback current = userInfoUpdateHandler;
				MemberEventCallback expected;
				do
				{
					expected = current;
					MemberEventCallback updated = (MemberEventCallback)Delegate.Combine(expected, value);
					current = System.Threading.Interlocked.CompareExchange(ref userInfoUpdateHandler, updated, expected);
				}
				while (current != expected);
			}
			remove
			{
				MemberEventCallback current = userInfoUpdateHandler;
				MemberEventCallback expected;
				do
				{
					expected = current;
					MemberEventCallback updated = (MemberEventCallback)Delegate.Remove(expected, value);
					current = System.Threading.Interlocked.CompareExchange(ref userInfoUpdateHandler, updated, expected);
				}
				while (current != expected);
			}
		}

		public override event RoomTypeChangedCallback Obf_c
		{
			add
			{
				RoomTypeChangedCallback current = extraEventHandler;
				RoomTypeChangedCallback expected;
				do
				{
					expected = current;
					RoomTypeChangedCallback updated = (RoomTypeChangedCallback)Delegate.Combine(expected, value);
					current = System.Threading.Interlocked.CompareExchange(ref extraEventHandler, updated, expected);
				}
				while (current != expected);
			}
			remove
			{
				RoomTypeChangedCallback current = extraEventHandler;
				RoomTypeChangedCallback expected;
				do
				{
					expected = current;
					RoomTypeChangedCallback updated = (RoomTypeChangedCallback)Delegate.Remove(expected, value);
					current = System.Threading.Interlocked.CompareExchange(ref extraEventHandler, updated, expected);
				}
				while (current != expected);
			}
		}

		/// <summary>
		/// Same pattern again for the quality report handler. No dispatch method below reads
		/// auxiliaryHandler or extraEventHandler.
		/// </summary>
		public override event QualityReportCallback Obf_C
		{
			add
			{
				QualityReportCallback current = auxiliaryHandler;
				QualityReportCallback expected;
				do
				{
					expected = current;
					QualityReportCallback updated = (QualityReportCallback)Delegate.Combine(expected, value);
					current = System.Threading.Interlocked.CompareExchange(ref auxiliaryHandler, updated, expected);
				}
				while (current != expected);
			}
			remove
			{
				QualityReportCallback current = auxiliaryHandler;
				QualityReportCallback expected;
				do
				{
					expected = current;
					QualityReportCallback updated = (QualityReportCallback)Delegate.Remove(expected, value);
					current = System.Threading.Interlocked.CompareExchange(ref auxiliaryHandler, updated, expected);
				}
				while (current != expected);
			}
		}

		public override event NetworkQualityCallback Obf_d
		{
			add
			{
				NetworkQualityCallback current = networkQualityHandler;
				NetworkQualityCallback expected;
				do
				{
					expected = current;
					NetworkQualityCallback updated = (NetworkQualityCallback)Delegate.Combine(expected, value);
					current = System.Threading.Interlocked.CompareExchange(ref networkQualityHandler, updated, expected);
				}
				while (current != expected);
			}
			remove
			{
				NetworkQualityCallback current = networkQualityHandler;
				NetworkQualityCallback expected;
				do
				{
					expected = current;
					NetworkQualityCallback updated = (NetworkQualityCallback)Delegate.Remove(expected, value);
					current = System.Threading.Interlocked.CompareExchange(ref networkQualityHandler, updated, expected);
				}
				while (current != expected);
			}
		}

		public override event EventNotifyCallback Obf_D
		{
			add
			{
				EventNotifyCallback current = codeMessageHandler;
				EventNotifyCallback expected;
				do
				{
					expected = current;
					EventNotifyCallback updated = (EventNotifyCallback)Delegate.Combine(expected, value);
					current = System.Threading.Interlocked.CompareExchange(ref codeMessageHandler, updated, expected);
				}
				while (current != expected);
			}
			remove
			{
				EventNotifyCallback current = codeMessageHandler;
				EventNotifyCallback expected;
				do
				{
					expected = current;
					EventNotifyCallback updated = (EventNotifyCallback)Delegate.Remove(expected, value);
					current = System.Threading.Interlocked.CompareExchange(ref codeMessageHandler, updated, expected);
				}
				while (current != expected);
			}
		}

		public void Obf_DnA(EventCallbackInfo info)
		{
			// The null-conditional invoke makes this a no-op when nothing is subscribed. Handlers
			// receive the result code and the error text from the info structure.
			firstResultHandler?.Invoke(info.result, info.error_info);
		}

		public void Obf_enA()
		{
			noArgumentHandler?.Invoke();
		}

		public void Obf_EnA(EventCallbackInfo info)
		{
			secondResultHandler?.Invoke(info.result, info.error_info);
		}

		public void Obf_fnA(UserInfoUpdateCallbackInfo info)
		{
			// The count argument is taken from user_list.Length, so user_list must be non-null
			// here. For example, three users give a count of 3 and the same array.
			userInfoUpdateHandler?.Invoke(info.event_id, info.user_list.Length, info.user_list);
		}

		public void Obf_FnA(NetworkQualityCallbackInfo info)
		{
			// Native fields are mapped onto JitterBufferParam properties by position: quality
			// becomes NetworkQuality, rtt becomes MaxDelay, up_loss becomes JitterPeak, and
			// down_loss becomes Option. The local entry gets no DeviceName.
			JitterBufferParam local = new JitterBufferParam
			{
				NetworkQuality = (ITMG_NETWORK_QUALITY)info.local.quality,
				MaxDelay = info.local.rtt,
				JitterPeak = info.local.up_loss,
				Option = info.local.down_loss
			};
			List<JitterBufferParam> remotes = new List<JitterBufferParam>();
			// Each remote entry also carries its user_id as DeviceName. Entries are kept in native
			// order, so two remote entries yield a two-element list. The list is built even if no
			// handler is subscribed.
			for (int i = 0; i < info.remote.Length; i++)
			{
				JitterBufferParam item = new JitterBufferParam
				{
					DeviceName = info.remote[i].user_id,
					NetworkQuality = (ITMG_NETWORK_QUALITY)info.remote[i].quality,
					MaxDelay = info.remote[i].rtt,
					JitterPeak = info.remote[i].up_loss,
					Option = info.remote[i].down_loss
				};
				remotes.Add(item);
			}
			networkQualityHandler?.Invoke(local, remotes);
		}

		public void Obf_gnA(int code, int subCode, string message)
		{
			// Forwards the code, sub code and message unchanged to Obf_D subscribers.
			codeMessageHandler?.Invoke(code, subCode, message);
		}
	}
}
