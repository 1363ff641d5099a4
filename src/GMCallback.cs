/*
 * Static debug-command handlers that Lua reaches through XLua. They forward to the Lua manager
 * singleton, the resource loader, PlayerPrefs, render settings or components found in the scene,
 * and the object[] variants read their inputs by position. A few static fields keep toggle state
 * between calls: each toggle flips its flag and passes the new state to Lua, and the runtime
 * inspector and version string are cached. Windows shell imports let the memory-snapshot commands
 * show the written file in Explorer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using EasyGM;
using Fenlevo.RegularGM;
using HappyEngine;
using HappyEngine.Base;
using HappyEngine.HLAsset;
using HappyEngine.Runtime.Resource.JobManagerSystem;
using MonoMemoryAnalyzer;
using Obf_Q;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using WwisePerformance;
using XLua;
using XLua.LuaDLL;

[XLua.LuaCallCSharp(GenFlag.No)]
public class GMCallback
{
	/// <summary>
	/// Integer that Lua can read through Obf_Dl and set through Obf_el; it starts at 2 and nothing
	/// else in this class reads it.
	/// </summary>
	private static int s_iGMIntValue = 2;

	/// <summary>
	/// Toggled by Obf_nK. When true, the next call gives both cameras renderer index 2; when false,
	/// it gives the main camera 0 and the UI camera 1.
	/// </summary>
	private static bool s_bUseDefaultRenderer = true;

	/// <summary>
	/// Flipped on every Obf_NK call; its new value decides whether 1 or 0 is sent to Lua.
	/// </summary>
	private static bool s_bOldGMOpen = false;

	/// <summary>
	/// Plays the same role for Obf_OK as s_bOldGMOpen does for Obf_NK, but keeps its own state.
	/// </summary>
	private static bool s_bGMCameraOpen = false;

	/// <summary>
	/// The loaded inspector instance. Null means none is shown, so Obf_yK loads one; otherwise
	/// Obf_yK destroys it.
	/// </summary>
	private static GameObject s_kRuntimeInspector = null;

	/// <summary>
	/// Null means not loaded yet. An empty string means loading ran and found nothing, and Obf_lK
	/// does not retry in that case.
	/// </summary>
	private static string s_sVersionInfo;

	/// <summary>
	/// Shell imports used by RevealFileInExplorer. The item ID list returned by ILCreateFromPath
	/// must be released with ILFree after SHOpenFolderAndSelectItems.
	/// </summary>
	[DllImport("shell32.dll", EntryPoint = "SHOpenFolderAndSelectItems", CharSet = CharSet.Unicode)]
	private static extern int SHOpenFolderAndSelectItems(IntPtr pidlFolder, uint count, IntPtr[] items, uint flags);

	[DllImport("shell32.dll", EntryPoint = "ILCreateFromPath", CharSet = CharSet.Unicode)]
	private static extern IntPtr ILCreateFromPath(string path);

	[DllImport("shell32.dll", EntryPoint = "ILFree")]
	private static extern void ILFree(IntPtr pidl);

	public static void Obf_iK(int count)
	{
		// Unity treats 0 as vsync off, and 1 to 4 as the number of vertical blanks to wait for
		// each frame.
		QualitySettings.vSyncCount = count;
	}

	public static void Obf_IK()
	{
		// Only logs when the main camera is missing; execution continues either way.
		if (SingletonMonoBehaviour<LC_WorldManager>.Instance.m_kMainCamera == null)
		{
			Debug.Log("m_kMainCamera unfinde");
		}
		Transform transform = SingletonMonoBehaviour<GMManager>.Instance.transform;
		// Init receives a callback that repeats the show call, and the same call is also made
		// directly right afterwards. Both use the GMManager transform.
		Obf_sA.Obf_a.Init(delegate
		{
			Obf_sA.Obf_a.Obf_ubD(transform);
		});
		Obf_sA.Obf_a.Obf_ubD(transform);
	}

	public static void Obf_jK()
	{
		GS_Debug.WriteAllLog();
		GS_Debug.OpenFile();
	}

	public static void Obf_JK()
	{
		GS_Debug.DeleteAllLogFiles();
	}

	public static void Obf_kK()
	{
		GS_Debug.UploadLogFile();
	}

	private static void LoadVersionInfo()
	{
		TextAsset textAsset = Resources.Load<TextAsset>("cl_version");
		// Assigned before the checks so that every outcome leaves a non-null value.
		s_sVersionInfo = string.Empty;
		if (textAsset != null)
		{
			string text = textAsset.text;
			if (!string.IsNullOrEmpty(text))
			{
				Debug.Log(text);
				// Example: resource text "1.2" and proto "5" give "1.2;protoVersion:5".
				string text2 = SingletonMonoBehaviour<LA_LuaManager>.Instance.GetGlobalString("__ProtoVersion");
				s_sVersionInfo = text + ";protoVersion:" + text2;
			}
		}
		else
		{
			Debug.LogError("cl_version not found");
		}
	}

	public static string Obf_lK()
	{
		if (s_sVersionInfo == null)
		{
			LoadVersionInfo();
		}
		return s_sVersionInfo;
	}

	public static void Obf_LK()
	{
		Transform uInode = SingletonMonoBehaviour<LC_WorldManager>.Instance.m_kUINode;
		Obf_xA.Obf_a.Init(delegate
		{
			Obf_xA.Obf_a.Obf_ubD(uInode);
		});
		Obf_xA.Obf_a.Obf_ubD(uInode);
	}

	[LuaExportWhiteList]
	public static void Obf_mK(object[] args)
	{
		// Convert.ToBoolean takes a bool or a "True"/"false" string; other strings throw
		// FormatException.
		if (Convert.ToBoolean(args[0]))
		{
			UT_ResourceUtils.EnablePCResources();
		}
		else
		{
			UT_ResourceUtils.DisablePCResources();
		}
	}

	public static void Obf_MK()
	{
		Debug.LogWarning("PrintResourceLoader todo!");
	}

	public static void Obf_nK()
	{
		Camera mainCamera = SingletonMonoBehaviour<LC_WorldManager>.Instance.m_kMainCamera;
		Camera uICamera = SingletonMonoBehaviour<LC_WorldManager>.Instance.m_kUICamera;
		// A destroyed Unity object converts to false, so both cameras must be alive before
		// anything changes or the flag flips.
		if ((bool)mainCamera && (bool)uICamera)
		{
			// The TryGetComponent results are not checked, so both cameras are expected to carry
			// UniversalAdditionalCameraData.
			mainCamera.TryGetComponent<UniversalAdditionalCameraData>(out var component);
			uICamera.TryGetComponent<UniversalAdditionalCameraData>(out var component2);
			if (s_bUseDefaultRenderer)
			{
				// These indices refer to the renderer list of the active URP asset.
				component.SetRenderer(2);
				component2.SetRenderer(2);
			}
			else
			{
				component.SetRenderer(0);
				component2.SetRenderer(1);
			}
			s_bUseDefaultRenderer = !s_bUseDefaultRenderer;
		}
	}

	public static void Obf_NK()
	{
		int num = 0;
		// Sends 1 when this call opens and 0 when it closes.
		if (!s_bOldGMOpen)
		{
			num = 1;
			s_bOldGMOpen = true;
		}
		else
		{
			num = 0;
			s_bOldGMOpen = false;
		}
		// GameLogic is looked up in the Lua globals on every call.
		XLua.LuaTable luaTable = SingletonMonoBehaviour<LA_LuaManager>.Instance.GetLuaEnv().Global.Get<XLua.LuaTable>("GameLogic");
		SingletonMonoBehaviour<LA_LuaManager>.Instance.CallLuaFunction(luaTable, "OpenOldGMCallBack", num);
	}

	[LuaExportWhiteList]
	public static void Obf_oK()
	{
		Transform transform = SingletonMonoBehaviour<GMManager>.Instance.transform;
		// Uses the same Init-then-call pattern as Obf_IK. The "name" and "id" keys passed here are
		// the ones ShowSelectedScene reads from its dictionary.
		Obf_TA.Obf_a.Init(delegate
		{
			Obf_TA.Obf_a.Obf_xL(transform, ShowSelectedScene, "name", "id");
		});
		Obf_TA.Obf_a.Obf_xL(transform, ShowSelectedScene, "name", "id");
	}

	private static void ShowSelectedScene(Dictionary<string, string> obj)
	{
		// The show layer is read from the Lua enum at call time.
		object luaTable = SingletonMonoBehaviour<LA_LuaManager>.Instance.GetGlobalPath<object>("enum_SceneShowLayer.SSL_MAIN");
		// int.Parse throws if the id is not an integer. The using block disposes the Lua table
		// reference once ShowScene returns.
		using (XLua.LuaTable luaTable2 = SingletonMonoBehaviour<LA_LuaManager>.Instance.CreateMapTable("m_kSceneResName", obj["name"], "m_iSceneId", int.Parse(obj["id"])))
		{
			LA_LuaBridge.DoLuaSingleton("LC_SceneManager", "ShowScene", luaTable, luaTable2, false);
			// The UI camera is switched off only after ShowScene has been called.
			SingletonMonoBehaviour<LC_WorldManager>.Instance.m_kUICamera.gameObject.SetActive(value: false);
		}
	}

	public static void Obf_OK()
	{
		int num = 0;
		// Same flip-and-notify scheme as Obf_NK, sent to OpenGMCameraCallBack.
		if (!s_bGMCameraOpen)
		{
			num = 1;
			s_bGMCameraOpen = true;
		}
		else
		{
			num = 0;
			s_bGMCameraOpen = false;
		}
		XLua.LuaTable luaTable = SingletonMonoBehaviour<LA_LuaManager>.Instance.GetLuaEnv().Global.Get<XLua.LuaTable>("GameLogic");
		SingletonMonoBehaviour<LA_LuaManager>.Instance.CallLuaFunction(luaTable, "OpenGMCameraCallBack", num);
	}

	[LuaExportWhiteList]
	public static void Obf_pK()
	{
		Transform transform = SingletonMonoBehaviour<GMManager>.Instance.transform;
		// SendMessageToGameServer is the callback that receives a name and an id.
		Obf_Ab.Obf_a.Init(delegate
		{
			Obf_Ab.Obf_a.Obf_Wm(transform, SendMessageToGameServer);
		});
		Obf_Ab.Obf_a.Obf_Wm(transform, SendMessageToGameServer);
	}

	private static void SendMessageToGameServer(string name, string id)
	{
		LA_LuaBridge.DoLuaSingleton("NW_NetworkManager", "SendMessageToGameServer", name, id);
	}

	public static void Obf_PK(object[] args)
	{
		// Needs at least three elements that can be converted to int; the values are only logged.
		int num = Convert.ToInt32(args[0]);
		int num2 = Convert.ToInt32(args[1]);
		int num3 = Convert.ToInt32(args[2]);
		Debug.Log(num.ToString() + " " + num2.ToString() + " " + num3.ToString());
	}

	public static void Obf_qK(object[] args)
	{
		// The argument array is ignored.
		SingletonMonoBehaviour<UT_PrefabPoolManager>.Instance.ClearPoolGameObject(true);
	}

	public static void Obf_QK(object[] args)
	{
	}

	public static void Obf_rK(object[] args)
	{
	}

	public static void Obf_RK()
	{
	}

	public static void Obf_sK(object[] args)
	{
	}

	[LuaExportWhiteList]
	public static void Obf_SK(int version)
	{
		Debug.Log(" GM HotFixTest version " + version);
		// Loads a fixed CDN file. The first callback gets progress and the second gets the local
		// path; the last argument is null.
		UT_ResourceLoadManager.Instance.OnLoadCdnFile("S1Boss4.mp4", delegate(int lerpPg)
		{
			Debug.Log(" load progress " + lerpPg);
		}, delegate(string path)
		{
			Debug.Log(" down success  " + path);
		}, null);
	}

	[LuaExportWhiteList]
	public static void Obf_tK(object[] args)
	{
		// The switch's value is the second argument.
		if (args.Length > 1)
		{
			// With fewer than two elements the limiter is left unchanged and an error is logged.
			GlobalDownRateLimiter.CloseNetLimit = Convert.ToBoolean(args[1]);
		}
		else
		{
			Debug.LogError("CloseNetLimit obj is null");
		}
	}

	[LuaExportWhiteList]
	public static void Obf_TK(object[] args)
	{
		// An empty array does nothing. Otherwise the first element must be a string; its trailing
		// whitespace is trimmed before it becomes the last argument to mobdebug.start.
		if (args.Length == 0)
		{
			return;
		}
		string s = ((string)args[0]).TrimEnd();
		SingletonMonoBehaviour<LA_LuaManager>.Instance.DoLuaFunc("mobdebug", "start", false, true, s);
	}

	[LuaExportWhiteList]
	public static void Obf_uK(object[] args)
	{
		// Only a null array is rejected here. The first element is cast to string and used as the
		// uid.
		if (args == null)
		{
			Debug.LogError("SwitchMultiverse objs is null!");
			return;
		}
		string uid = (string)args[0];
		UT_Utils.SwitchMultiverse(uid);
	}

	[LuaExportWhiteList]
	public static void Obf_UK(object[] args)
	{
		// Reads the second element. Only these four labels are recognised; any other value leaves
		// the language unchanged.
		string text = (string)args[1];
		if (text == "英语")
		{
			LanguageMain.SetLanguage("english");
		}
		else if (text == "韩语")
		{
			LanguageMain.SetLanguage("korean");
		}
		else if (text == "泰语")
		{
			LanguageMain.SetLanguage("thai");
		}
		else if (text == "台湾繁体")
		{
			LanguageMain.SetLanguage("chinesetraditional");
		}
	}

	[LuaExportWhiteList]
	public static void Obf_vK()
	{
		// Dispatches global event id 2; Obf_VK dispatches id 3.
		GlobalEventManager.DispatchEvent(2);
	}

	[LuaExportWhiteList]
	public static void Obf_VK()
	{
		GlobalEventManager.DispatchEvent(3);
	}

	[LuaExportWhiteList]
	public static void Obf_wK()
	{
		Debug.LogWarning("GMCheckDownload todo");
	}

	[LuaExportWhiteList]
	public static void Obf_WK(object[] args)
	{
		// The first element is logged at error level and then run as Lua source.
		string text = (string)args[0];
		Debug.LogError("ExecuteLuaCode [ " + text + " ]");
		SingletonMonoBehaviour<LA_LuaManager>.Instance.DoString(text);
	}

	[LuaExportWhiteList]
	public static void Obf_xK(string assetPath)
	{
		// The loaded object is not kept; completion is only logged.
		string text = assetPath;
		UT_ResourceLoadManager.Instance.LoadUObjectAsync(text, delegate
		{
			Debug.Log(text + " load Success");
		});
	}

	[LuaExportWhiteList]
	[GMCommand("音频-Wwise性能", "开启/关闭 Wwise 性能监控运行时面板")]
	public static void Obf_XK()
	{
		WwisePerformanceRuntimePanel.Toggle();
	}

	[LuaExportWhiteList]
	public static void Obf_yK()
	{
		if (s_kRuntimeInspector == null)
		{
			// The loaded prefab becomes the cached instance, is activated and is moved to the
			// scene root.
			UT_ResourceLoadManager.Instance.LoadUObjectAsync("runtimeinspectorcanvas.prefab", delegate(UnityEngine.Object loaded)
			{
				s_kRuntimeInspector = loaded as GameObject;
				s_kRuntimeInspector.SetActive(value: true);
				// worldPositionStays false keeps its local transform values as they were.
				s_kRuntimeInspector.transform.SetParent(null, worldPositionStays: false);
			});
		}
		else
		{
			UnityEngine.Object.Destroy(s_kRuntimeInspector);
			s_kRuntimeInspector = null;
		}
	}

	[LuaExportWhiteList]
	public static void Obf_YK()
	{
		Debug.LogWarning("RecordAsset todo!");
	}

	[LuaExportWhiteList]
	public static void Obf_zK()
	{
		Debug.LogWarning("当前编译未开启 COLLECT_FIRST_ASSETS");
	}

	[LuaExportWhiteList]
	public static void Obf_ZK()
	{
		uint executedId = TL_Manager.Obf_a.Obf_IX();
		// Runs a fixed timeline asset under the id returned by Obf_IX.
		TL_Manager.Obf_a.Obf_DX(executedId, "Monster_Special_Dragon_001_Born_Export.asset", true, null, null);
	}

	[LuaExportWhiteList]
	public static void Obf_al()
	{
		uint executedId = TL_Manager.Obf_a.Obf_IX();
		TL_Manager.Obf_a.Obf_DX(executedId, "Monster_Special_Dragon_001_Death_Export.asset", true, null, null);
	}

	[LuaExportWhiteList]
	public static void Obf_Al(string timelineName)
	{
		uint executedId = TL_Manager.Obf_a.Obf_IX();
		// ".asset" is appended, so pass the name without an extension.
		TL_Manager.Obf_a.Obf_DX(executedId, timelineName + ".asset", true, null, null);
	}

	[LuaExportWhiteList]
	public static void Obf_bl()
	{
		SingletonMonoBehaviour<LA_LuaManager>.Instance.DoGlobalLuaFunc("GMGlobalMock");
	}

	[LuaExportWhiteList]
	public static void Obf_Bl(object[] args)
	{
		// The first element is passed to the Lua global function unchanged.
		SingletonMonoBehaviour<LA_LuaManager>.Instance.DoGlobalLuaFunc("CloseQualityFilter", args[0]);
	}

	[LuaExportWhiteList]
	public static void Obf_cl(object[] args)
	{
		SingletonMonoBehaviour<LA_LuaManager>.Instance.DoGlobalLuaFunc("ControlTagerAvatarGM", args[0]);
	}

	[LuaExportWhiteList]
	public static void Obf_Cl(object[] args)
	{
		if (args.Length != 0)
		{
			// The trimmed first element must parse as an int or int.Parse throws; an empty array
			// does nothing.
			string s = ((string)args[0]).Trim();
			SingletonMonoBehaviour<LA_LuaManager>.Instance.DoLuaFunc("LC_NpcDialogHelper", "TriggerDialog", true, true, int.Parse(s));
		}
	}

	[LuaExportWhiteList]
	public static void Obf_dl()
	{
		SingletonMonoBehaviour<LA_LuaManager>.Instance.DoLuaFunc("LC_BecomeStrongerHelper", "ShowPowerDetail", true, false);
	}

	[LuaExportWhiteList]
	public static int Obf_Dl()
	{
		return s_iGMIntValue;
	}

	[LuaExportWhiteList]
	public static void Obf_el(int value)
	{
		s_iGMIntValue = value;
	}

	[LuaExportWhiteList]
	public static void Obf_El(int width)
	{
		// These keys are read back by Obf_gl, Obf_Gl and Obf_hl, which return 2560, 2560 and 3840
		// when the key is unset.
		PlayerPrefs.SetInt("iCommonWidth", width);
	}

	[LuaExportWhiteList]
	public static void Obf_fl(int width)
	{
		PlayerPrefs.SetInt("iPCWidth", width);
	}

	[LuaExportWhiteList]
	public static void Obf_Fl(int width)
	{
		PlayerPrefs.SetInt("iWindowWidth", width);
	}

	[LuaExportWhiteList]
	public static int Obf_gl()
	{
		return PlayerPrefs.GetInt("iCommonWidth", 2560);
	}

	[LuaExportWhiteList]
	public static int Obf_Gl()
	{
		return PlayerPrefs.GetInt("iPCWidth", 2560);
	}

	[LuaExportWhiteList]
	public static int Obf_hl()
	{
		return PlayerPrefs.GetInt("iWindowWidth", 3840);
	}

	[LuaExportWhiteList]
	public static int Obf_Hl(string sWidthKey)
	{
		// The key is "iCurrentWidth_" followed by the given suffix; the result is 0 when unset.
		return PlayerPrefs.GetInt("iCurrentWidth_" + sWidthKey, 0);
	}

	public static void Obf_il()
	{
		LA_LuaBridge.DoLuaSingleton("NW_NetworkManager", "SendReconnectReq");
	}

	[LuaExportWhiteList]
	public static void Obf_Il(bool flag)
	{
		// If no controller is found, nothing happens.
		RD_RainFlashController rD_RainFlashController = UnityEngine.Object.FindAnyObjectByType<RD_RainFlashController>();
		if (rD_RainFlashController != null)
		{
			rD_RainFlashController.enabled = flag;
			rD_RainFlashController.EnableRain = flag;
		}
	}

	[LuaExportWhiteList]
	public static void Obf_jl(bool flag)
	{
		RD_RainFlashController rD_RainFlashController = UnityEngine.Object.FindAnyObjectByType<RD_RainFlashController>();
		if (rD_RainFlashController != null)
		{
			// Unlike Obf_Il, this always enables the controller and the rain; only reflection
			// follows the argument.
			rD_RainFlashController.enabled = true;
			rD_RainFlashController.EnableRain = true;
			rD_RainFlashController.enableReflection = flag;
		}
	}

	[LuaExportWhiteList]
	public static void Obf_Jl(bool flag)
	{
		RD_SnowController rD_SnowController = UnityEngine.Object.FindAnyObjectByType<RD_SnowController>();
		if (rD_SnowController != null)
		{
			rD_SnowController.isSnow = flag;
		}
	}

	[LuaExportWhiteList]
	public static void Obf_kl(bool enable)
	{
		WS_WorldStreamProxy.CompatibleMode = enable;
		Obf_eA.Obf_Ji.Obf_RzC();
	}

	[LuaExportWhiteList]
	public static void Obf_Kl(bool enable)
	{
		// Enabling reuses an object named EasyGMTool, or creates one that survives scene loads.
		// Disabling only switches the component off and never creates or destroys the object.
		if (enable)
		{
			GameObject gameObject = GameObject.Find("EasyGMTool");
			EasyGMTool easyGMTool = null;
			if (gameObject == null)
			{
				gameObject = new GameObject("EasyGMTool");
				UnityEngine.Object.DontDestroyOnLoad(gameObject);
				easyGMTool = gameObject.AddComponent<EasyGMTool>();
			}
			else
			{
				easyGMTool = gameObject.GetComponent<EasyGMTool>();
			}
			if ((bool)easyGMTool)
			{
				easyGMTool.enabled = true;
			}
			return;
		}
		GameObject gameObject2 = GameObject.Find("EasyGMTool");
		EasyGMTool easyGMTool2 = null;
		if (gameObject2 != null)
		{
			easyGMTool2 = gameObject2.GetComponent<EasyGMTool>();
			if ((bool)easyGMTool2)
			{
				easyGMTool2.enabled = false;
			}
		}
	}

	[GMCommand("资源统计", "开关 HappyResStatistics 资源引用统计面板")]
	[XLua.LuaCallCSharp(GenFlag.No)]
	public static void Obf_ll()
	{
		GM_ResourceStatPanel.TogglePanel();
	}

	[GMCommand("内存-C#", "截取C#托管堆内存快照")]
	[XLua.LuaCallCSharp(GenFlag.No)]
	public static void Obf_Ll()
	{
		try
		{
			Debug.Log("[GM] 开始截取C#内存...");
			// Writes under persistentDataPath/MemoryAnalysis, with the local time in
			// yyyyMMdd_HHmmss form in the file name.
			string text = Application.persistentDataPath + string.Format("/MemoryAnalysis/csharp_memory_{0:yyyyMMdd_HHmmss}.xml", DateTime.Now);
			UT_MemoryAnalyzer.AnalyzeFullHeap(text, null);
			Debug.Log("[GM] ✓ C#内存分析完成: " + text);
			RevealFileInExplorer(text);
		}
		catch (Exception ex)
		{
			Debug.LogError("[GM] C#内存分析失败: " + ex.Message);
		}
	}

	[XLua.LuaCallCSharp(GenFlag.No)]
	[GMCommand("内存-Lua", "截取Lua Registry内存快照(BFS遍历)")]
	public static void Obf_ml()
	{
		try
		{
			Debug.Log("[GM] 开始截取Lua内存...");
			XLua.LuaEnv luaEnv = SingletonMonoBehaviour<LA_LuaManager>.Instance.GetLuaEnv();
			if (luaEnv == null)
			{
				Debug.LogError("[GM] 无法获取LuaEnv");
				return;
			}
			// The returned path is only logged; unlike the C# snapshot, it is not revealed in
			// Explorer.
			string text = XLuaMemoryAnalysis.ExportToPersistentDataPath(luaEnv, 100, 100000000);
			Debug.Log("[GM] ✓ Lua内存分析完成: " + text);
		}
		catch (Exception ex)
		{
			Debug.LogError("[GM] Lua内存分析失败: " + ex.Message);
		}
	}

	[XLua.LuaCallCSharp(GenFlag.No)]
	[GMCommand("内存-全部", "同时截取C#和Lua内存快照")]
	public static void Obf_Ml()
	{
		// Each call has its own try/catch, so if the C# snapshot fails the Lua snapshot still
		// runs.
		Obf_Ll();
		Obf_ml();
	}

	private static void RevealFileInExplorer(string xmlPath)
	{
		try
		{
			// A file that does not exist is skipped without any message.
			if (File.Exists(xmlPath))
			{
				// Backslash separators are used for both the shell API and explorer.exe.
				string text = xmlPath.Replace('/', '\\');
				IntPtr intPtr = ILCreateFromPath(text);
				if (intPtr != IntPtr.Zero)
				{
					// With a count of 0, the shell opens the folder that holds the item and
					// selects it. The ID list is freed only on the path that created it.
					SHOpenFolderAndSelectItems(intPtr, 0u, null, 0u);
					ILFree(intPtr);
				}
				else
				{
					// Fallback used when no ID list could be built.
					System.Diagnostics.Process.Start("explorer.exe", "/select,\"" + text + "\"");
				}
			}
		}
		catch
		{
		}
	}

	[LuaExportWhiteList]
	public static void Obf_pl(object[] args)
	{
		// Reads elements by position: 0 is the module, where empty or "0" means a global call; 1
		// is the function; 3 is the call style; 5 is the relay choice; 6 to 8 are arguments parsed
		// by ParseLuaArg. Elements 2 and 4 are not read.
		string text = (string)args[0];
		string text2 = (string)args[1];
		string text3 = (string)args[3];
		// Only these exact labels turn dot-call and relay on; any other text means false.
		bool dotCall = text3 == "点调用(.)";
		string text4 = (string)args[5];
		bool relay = text4 == "全局(true)";
		object[] callArgs = new object[3]
		{
			ParseLuaArg((string)args[6]),
			ParseLuaArg((string)args[7]),
			ParseLuaArg((string)args[8])
		};
		// The global path ignores the dot-call and relay flags.
		object[] array = ((!string.IsNullOrEmpty(text) && !(text == "0")) ? SingletonMonoBehaviour<LA_LuaManager>.Instance.DoLuaFunc(text, text2, relay, dotCall, callArgs) : SingletonMonoBehaviour<LA_LuaManager>.Instance.DoGlobalLuaFunc(text2, callArgs));
		// Each return value is logged with a 1-based index.
		if (array != null && array.Length != 0)
		{
			for (int i = 0; i < array.Length; i++)
			{
				Debug.Log($"[LuaCallTest][{i + 1}] {array[i]}");
			}
		}
		else
		{
			Debug.Log("[LuaCallTest] 无返回值");
		}
	}

	private static object ParseLuaArg(string value)
	{
		// The checks run in order: booleans, then numbers, then quotes. So "1" becomes the double
		// 1.0, "'12'" becomes the string "12", and anything else stays as the raw string.
		if (value == "true")
		{
			return true;
		}
		if (value == "false")
		{
			return false;
		}
		// NumberStyles.Any accepts thousands separators and exponents, so "1,000" parses as 1000.
		if (double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var result))
		{
			return result;
		}
		if (value.Length >= 2 && value[0] == '\'' && value[value.Length - 1] == '\'')
		{
			return value.Substring(1, value.Length - 2);
		}
		return value;
	}

	[LuaExportWhiteList]
	public unsafe static void Obf_ql()
	{
		((int*)null)[10000] = 5;
	}

	[LuaExportWhiteList]
	public static void Obf_Ql()
	{
		Application.ForceCrash(0);
	}

	[LuaExportWhiteList]
	public static void Obf_rl()
	{
	}

	[LuaExportWhiteList]
	public static void Obf_Rl()
	{
	}

	[LuaExportWhiteList]
	public static void Obf_sl()
	{
	}

	[LuaExportWhiteList]
	public static void Obf_Sl()
	{
	}
}
