/*
 * Static entry point that drives the WorldStreamFacade and the GPU-driven terrain settings. Init
 * turns off the raw buffer uploader on Intel or AMD GPUs and creates a default view that follows
 * GetDefaultViewPosition. It then applies terrain settings for the current quality level and
 * subscribes to quality and world-state changes, so later events re-run those settings. Terrain
 * options are stored as delegates on GPUDrivenTerrainBase, so each Apply call replaces earlier
 * values. Views are addressed by their index in the facade's AllViews, and per-view stacks of five
 * layer ranges let callers save and restore ranges with PushViewRange and PopViewRange.
 */
using System;
using System.Collections.Generic;
using HappyEngine.GPUDrivenTerrain;
using Cinemachine;
using HappyEngine.Base;
using HappyEngine.CustomAssetFormat.Resource;
using HappyEngine.CustomScene.Runtime.Rendering;
using HappyEngine.WorldStream.WorldStreamTool;
using HLQS;
using UnityEngine;
using UnityEngine.Experimental.Rendering;
using UnityEngine.Rendering;
using Object = UnityEngine.Object;
using RuntimePlatform = UnityEngine.RuntimePlatform;

/// <summary>
/// WorldStream 重构后的对外入口。
/// </summary>
public class WS_WorldStreamProxy
{
    /// <summary>
    /// 世界就绪时用于建立加载遮罩的回调。
    /// </summary>
    public static Action LoadingMarkCallback;

            /// <summary>
            /// 可选的视点取值回调；设置后优先使用调用方自定义的视点。
            /// </summary>
            public static Func<UnityEngine.Vector3> CustomViewPositionFunc;
    /// <summary>
    /// Holds only the position passed to the latest CreateFixedView call. Each fixed view keeps its
    /// own copy.
    /// </summary>
    private static Vector3 fixedViewPosition;
    private static CinemachineBrain cinemachineBrain;
    /// <summary>
    /// Maps a view index to its saved range sets. An entry is created by the first PushViewRange
    /// for that index.
    /// </summary>
    private static Dictionary<int, Stack<ViewRange>> viewRangeStacks = new Dictionary<int, Stack<ViewRange>>();
    /// <summary>
    /// Backing value for CompatibleMode. It is read together with the remote requirement in
    /// NeedCompatibleMode.
    /// </summary>
    private static bool compatibleMode = false;

            /// <summary>
            /// 是否启用 compatible mode，并透传到 facade。
            /// </summary>
            public static bool CompatibleMode
            {
                get => compatibleMode;
                set
                {
                    compatibleMode = value;
                    WorldStreamFacade.Instance.CompatibleMode = compatibleMode;
                }
            }
            /// <summary>
            /// 缓存最近一次 WorldStream 世界状态值。
            /// </summary>
            public static int LastWorldState = 0;

    /// <summary>
    /// Matched case-insensitively as substrings of both the vendor string and the device name.
    /// </summary>
    private static readonly string[] amdGpuKeywords = new string[] { "ATI", "AMD", "Radeon" };

            /// <summary>
            /// 安装资源系统实现。
            /// </summary>
            public static void InstallResMgr()
    {
        ResMgr.Instance.Init(new WS_ResMgrImpl());
    }

            /// <summary>
            /// 是否需要切到 compatible mode。
            /// </summary>
            public static bool NeedCompatibleMode()
            {
                // True when the remote check requires compatible mode, or when a caller has set
                // CompatibleMode, whichever comes first.
                return Bsf_Remote.IsCompatibleModeRequired() || CompatibleMode;
            }
    public static bool HasWorld() => WorldStreamFacade.Instance.World != null;

    /// <summary>
    /// Intel 或 AMD 显卡上关闭 RawBufferUploader。
    /// </summary>
    private static void CheckGpuUploaderFallback()
    {
        string deviceName = SystemInfo.graphicsDeviceName;
        string vendor = SystemInfo.graphicsDeviceVendor;
        // Vendor strings are matched without regard to case. For example, "intel corporation" sets
        // isIntel.
        bool isIntel = vendor.IndexOf("Intel", StringComparison.OrdinalIgnoreCase) >= 0;
        bool isAmd = IsAmdGpu(vendor) || IsAmdGpu(deviceName);
        // If either vendor matches, the raw buffer uploader is switched off for the whole process
        // and the detected values are logged.
        if (isIntel | isAmd)
        {
            Debug.LogError(string.Format("GPU Uploader Fallback bIsIntelIntegrated {0} bIsAMD {1} vendor '{2}' name '{3}'", isIntel, isAmd, vendor, deviceName));
            RawBufferUploader.AllowRawBufferUploader = false;
        }
    }

    private static bool IsAmdGpu(string text)
    {
        // Null or empty text counts as not AMD, so a missing device name falls back to the vendor
        // check alone.
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }

        for (int i = 0; i < amdGpuKeywords.Length; ++i)
        {
            if (text.IndexOf(amdGpuKeywords[i], StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return true;
            }
        }

        return false;
    }

            /// <summary>
            /// 根据设备能力初始化默认 terrain/WorldStream 参数。
            /// </summary>
            public static void Init()
    {
        bool isEmulator = false;
        // The uploader check runs first, so the fallback is set before any view or terrain setting
        // is created.
        CheckGpuUploaderFallback();

        // 强制关闭 terrain bake 调试。
        GPUDrivenTerrainBase.EnableDebugBake = () => false;

        // Creates the default view. Its index is not kept, and its position comes from
        // GetViewPosition through GetDefaultViewPosition.
        CreateView(true, GetDefaultViewPosition);
        int lv = QS_DevicesLevel.GetInstance().GetQualityLevel();
        // Applies settings for the current level at once. It then removes the handler before
        // adding it, so calling Init again does not subscribe twice.
        OnQualityChanged(lv);
        QS_DevicesLevel.GetInstance().QualityChange -= OnQualityChanged;
        QS_DevicesLevel.GetInstance().QualityChange += OnQualityChanged;

        GPUDrivenTerrainBase.CenterPositionDel = GetDefaultViewPosition;
        if (NeedCompatibleMode())
        {
            WorldStreamFacade.Instance.CompatibleMode = true;
            Debug.Log("World streaming compatible mode is enabled");
        }

        // IsEmulator 不再作为总开关，这里保持 false。
        isEmulator = false;
        Debug.LogFormat("!!!!!!!!!! IsEmulator:{0} {1}", isEmulator, NeedCompatibleMode());
        // isEmulator is false at this point, so EnableASTC reports false and the RGB565/ARGB32
        // selector below is always installed.
        GPUDrivenTerrainBase.EnableASTC = () => isEmulator;
        if (!isEmulator)
        {
            GPUDrivenTerrainBase.RVTTextureFormat = () =>
            {
                // RGB565 is used only if the device can blend into it. Otherwise the 32-bit ARGB
                // format is returned.
                if (!SystemInfo.IsFormatSupported(GraphicsFormatUtility.GetGraphicsFormat(RenderTextureFormat.RGB565, false), FormatUsage.Blend))
                {
                    return RenderTextureFormat.ARGB32;
                }

                return RenderTextureFormat.RGB565;
            };
        }
        GPUDrivenTerrainBase.EnableClipmapTextureArray = () => false;
        GPUDrivenTerrainBase.MaxLodBias = () => 1;
        GPUDrivenTerrainBase.SelectedComputeMode = () => GPUComputeMode.Mode03;
        GPUDrivenTerrainBase.EnableAccurateLod = () => true;

        // Run again after the delegates above are set. This leaves horizon RVT off and the default
        // clipmap values in place.
        ApplyDefaultSettings(lv);

        // Removed and then added again, for the same reason as the quality handler.
        WorldStreamFacade.Instance.OnWorldStateChanged -= OnWorldStateChanged;
        WorldStreamFacade.Instance.OnWorldStateChanged += OnWorldStateChanged;
    }

            /// <summary>
            /// 记录 WorldStream 世界状态，并在就绪时建立加载遮罩。
            /// </summary>
            public static void OnWorldStateChanged(StreamingWorld world, StreamingWorld.EWorldState state)
            {
                // Every state change is stored as its integer value, whether or not it is Ready.
                LastWorldState = (int)state;

                // The loading mark is built only when the world reaches Ready and a callback has
                // been set.
                if (LoadingMarkCallback != null && state == StreamingWorld.EWorldState.Ready)
                {
                    world.CreateLeveStreamingLoadingMark(LoadingMarkCallback);
                }
            }

            /// <summary>
            /// 创建新的 streaming view，并把它挂到运行中的 WorldStreamFacade 上。
            /// 返回 view 在 facade 中的索引。
            /// </summary>
            public static int CreateView(bool a, Func<UnityEngine.Vector3> b)
            {
                // The new view is looked up in AllViews to get the index that the other per-view
                // methods expect.
                var view = WorldStreamFacade.Instance.CreateView(a);
                view.ViewPositionFunc = b;
                return WorldStreamFacade.Instance.AllViews.IndexOf(view);
            }

            /// <summary>
            /// 以固定坐标创建一个 view。
            /// </summary>
            public static int CreateFixedView(float xx, float yy, float zz)
            {
                var view = WorldStreamFacade.Instance.CreateView(false);
                // Each fixed view keeps its own position. The shared field holds the most recent
                // one for GetFixedViewPosition.
                fixedViewPosition.Set(xx, yy, zz);
                // The position is copied into a local for each call, so later fixed views do not
                // move earlier ones.
                var position = new Vector3(xx, yy, zz);
                view.ViewPositionFunc = () => position;
                return WorldStreamFacade.Instance.AllViews.IndexOf(view);
            }

            /// <summary>
            /// 按 viewIndex 删除当前注册在 facade 里的 streaming view。
            /// </summary>
            public static void DestroyView(int viewIndex)
    {
        // viewIndex is used to index AllViews directly. It must refer to a view that is currently
        // registered.
        WorldStreamFacade.Instance.DestroyView(WorldStreamFacade.Instance.AllViews[viewIndex]);
    }

            /// <summary>
            /// 根据当前 quality 重刷 horizon RVT / clipmap patch 参数。
            /// </summary>
            public static void RefreshHorizonSettings()
    {
        int l = QS_DevicesLevel.GetInstance().GetQualityLevel();
        ApplyHorizonSettings(l);
    }

            /// <summary>
            /// 把 quality level 映射成 horizon RVT 和 clipmap patch 的尺寸参数。
            /// </summary>
            public static void ApplyHorizonSettings(int a)
    {
        // Setting this to true makes later OnQualityChanged calls take the horizon path instead of
        // the default path.
        GPUDrivenTerrainBase.EnableHorizonViewRVT = () => true;
        GPUDrivenTerrainBase.ClipmapPatchSize = () => 12;
        GPUDrivenTerrainBase.ClipmapMaxLevel = () => 4;

        int v = 24;
        // Levels 0 to 3 get 12 pixels per meter and all other levels, including negatives, get 18.
        // The initial 24 is always overwritten.
        if (a is >= 0 and <= 3)
        {
            v = 12;
        }
        else
        {
            v = 18;
        }

        // The captured local v fixes the value at the time of this call. Later calls replace the
        // delegate.
        GPUDrivenTerrainBase.ClipmapBasePixelsPerMeter = () => v;
        GPUDrivenTerrainBase.ClipmapScrollingPatchCount = () => 4;
        GPUDrivenTerrainBase.HorizonRVTPixelsPerMeter = () => 1;
        GPUDrivenTerrainBase.HorizonRVTMaxSize = () => 4096;
        GPUDrivenTerrainBase.ClipmapScrollingPatchLimit = () => 0;
    }

            /// <summary>
            /// 按当前 quality 再刷一次默认参数。
            /// </summary>
            public static void RefreshDefaultSettings()
    {
        int l = QS_DevicesLevel.GetInstance().GetQualityLevel();
        ApplyDefaultSettings(l);
    }

            /// <summary>
            /// 不同平台/设备的经验倍率。
            /// </summary>
            private static float GetPlatformScale(int a)
    {
        // Desktop players and editors use a scale of 2. Android and iOS use 1 below level 3 and
        // 1.5 from level 3. All other platforms use 1.
        if (Application.platform == RuntimePlatform.WindowsPlayer ||
            Application.platform == RuntimePlatform.OSXPlayer ||
            Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.OSXEditor)
        {
            return 2f;
        }


        if (Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (a < 3)
            {
                return 1f;
            }

            return 1.5f;
        }

        return 1.0f;
    }

            /// <summary>
            /// 当前主流程实际使用的默认参数入口。
            /// </summary>
            public static void ApplyDefaultSettings(int a)
    {
        // Sets EnableHorizonViewRVT to false, so later quality changes keep re-applying these
        // default settings.
        GPUDrivenTerrainManager.Instance.RefreshBakeOnce();
        GPUDrivenTerrainBase.EnableHorizonViewRVT = () => false;
        int v = 24;
        int h = 12;
        int p = 8;
        // Only v depends on the level, because h and p are 24 and 8 in both branches. For example,
        // Android at level 2 gives 1×18 = 18, Android at level 3 gives (int)(1.5×18) = 27, and
        // desktop at level 5 gives 2×24 = 48.
        if (a is >= 0 and <= 3)
        {
            v = (int)(GetPlatformScale(a) * 18);
            h = 24;
            p = 8;
        }
        else
        {
            v = (int)(GetPlatformScale(a) * 24);
            h = 24;
            p = 8;
        }

        GPUDrivenTerrainBase.ClipmapBasePixelsPerMeter = () => v;
        GPUDrivenTerrainBase.ClipmapPatchSize = () => h;
        GPUDrivenTerrainBase.EnableDividePatch = () => true;
        GPUDrivenTerrainBase.ClipmapScrollingPatchCount = () => p;
        GPUDrivenTerrainBase.ClipmapScrollingPatchLimit = () => 1;
    }

            /// <summary>
            /// 运行时直接改某个 view 的五级视距。
            /// </summary>
            public static void SetViewRange(int viewIndex, float v1, float v2, float v3, float v4, float v5)
    {
        StreamingWorldView view;
        view = WorldStreamFacade.Instance.GetViewByIndex(viewIndex);
        LayerSettings ls;
        unsafe
        {
            // Packs the five ranges into 20 stack bytes as floats, so that s[i] can be read by
            // index below.
            byte* ptr = stackalloc byte[20];
            *(float*)ptr = v1;
            *(float*)(ptr + 4) = v2;
            *((float*)ptr + 2) = v3;
            *((float*)ptr + 3) = v4;
            *((float*)ptr + 4) = v5;
            Span<float> s = new Span<float>(ptr, 5);
            // Only the first five layers are changed. A view with fewer layers uses only that many
            // values.
            for (int i = 0; i < Mathf.Min(view.LayerSettings.Length, 5); ++i)
            {
                // Each entry is read, changed and written back, so the change reaches the array
                // even if the element is a struct.
                ls = view.LayerSettings[i];
                ls.ViewRange = s[i];
                view.LayerSettings[i] = ls;
            }
        }
        // Calls the facade's LateUpdate with true right after the new ranges are written.
        WorldStreamFacade.Instance.LateUpdate(true);
    }

            /// <summary>
            /// 清空视野范围栈。
            /// </summary>
            public static void ClearViewRangeStack(int stackIndex = -1)
    {
        // An index of -1 removes every stack. Any other index only empties its own stack and keeps
        // the key. An unknown index does nothing.
        if (viewRangeStacks == null)
        {
            return;
        }

        if (stackIndex == -1)
        {
            viewRangeStacks.Clear();
            return;
        }

        if (viewRangeStacks.TryGetValue(stackIndex, out var stack))
        {
            stack.Clear();
        }
    }

            /// <summary>
            /// 把当前 view 的 5 级范围入栈，供后续临时放大/恢复。
            /// </summary>
            public static void PushViewRange(int viewIndex)
    {
        var view = WorldStreamFacade.Instance.GetViewByIndex(viewIndex);
        // The stackalloc span starts at zero, so layers the view lacks are saved as 0.
        Span<float> s = stackalloc float[5];
        for (int i = 0; i < Mathf.Min(view.LayerSettings.Length, 5); ++i)
        {
            var ls = view.LayerSettings[i];
            s[i] = ls.ViewRange;
        }

        if (!viewRangeStacks.ContainsKey(viewIndex))
        {
            viewRangeStacks.Add(viewIndex, new Stack<ViewRange>());
        }

        // Stacks are last-in first-out. After Push(A) and then Push(B), the first Pop restores B
        // and the second restores A.
        viewRangeStacks[viewIndex].Push(new ViewRange() { ViewRange0 = s[0], ViewRange1 = s[1], ViewRange2 = s[2], ViewRange3 = s[3], ViewRange4 = s[4] });
    }

            /// <summary>
            /// 从视野范围栈中恢复上一组参数。
            /// </summary>
            public static void PopViewRange(int viewIndex)
    {
        // A missing index or an empty stack is only logged, and the view keeps its current ranges.
        if (!viewRangeStacks.ContainsKey(viewIndex))
        {
            Debug.LogError($"不存在viewIndex={viewIndex}");
            return;
        }

        var stack = viewRangeStacks[viewIndex];
        if (stack.Count == 0)
        {
            Debug.LogError($"PopCurViewRange Stack{viewIndex} 已经清空，弹不出来东西了");
            return;
        }

        var r = stack.Pop();
        // Restored through SetViewRange, so the same limit of five layers and the same immediate
        // LateUpdate apply.
        SetViewRange(viewIndex, r.ViewRange0, r.ViewRange1, r.ViewRange2, r.ViewRange3, r.ViewRange4);
    }

            private static void OnQualityChanged(int a)
    {
        // The settings path follows the current EnableHorizonViewRVT delegate. If the delegate is
        // null, settings are skipped but the quality tier still changes.
        if (GPUDrivenTerrainBase.EnableHorizonViewRVT != null)
        {
            if (GPUDrivenTerrainBase.EnableHorizonViewRVT())
            {
                ApplyHorizonSettings(a);
            }
            else
            {
                ApplyDefaultSettings(a);
            }
        }

        // Levels up to 1, including negatives, map to tier 0, levels 2 to 3 map to tier 1, and
        // levels 4 to 5 map to tier 2. Levels above 5 leave the tier unchanged.
        if (a <= 1)
        {
            ChangeQuality(0);
        }
        else if (a <= 3)
        {
            ChangeQuality(1);
        }
        else if (a <= 5)
        {
            ChangeQuality(2);
        }
    }

            /// <summary>
            /// 固定视点。
            /// </summary>
            public static Vector3 GetFixedViewPosition() => fixedViewPosition;

            /// <summary>
            /// WorldStream 默认取视点逻辑。
            /// </summary>
            public static Vector3 GetDefaultViewPosition()
    {
        return GetViewPosition();
    }

            /// <summary>
            /// 业务侧真正的视点来源：
            /// 优先读自定义回调；
            /// 否则从主摄像机上的 CinemachineBrain 取当前激活虚拟相机并观察其 Follow 目标。
            /// </summary>
            public static Vector3 GetViewPosition()
    {
        // A custom callback always takes precedence over the camera lookup.
        if (CustomViewPositionFunc != null)
        {
            return CustomViewPositionFunc();
        }

        // The brain is cached after it is first found. If the main camera has no brain, the lookup
        // is repeated on every call.
        if (cinemachineBrain == null && Camera.main != null)
        {
            cinemachineBrain = Camera.main.GetComponent<CinemachineBrain>();
        }

        if (cinemachineBrain == null)
        {
            // With no main camera or brain, the world origin is returned.
            return Vector3.zero;
        }

        var playCam = cinemachineBrain.ActiveVirtualCamera;
        if (playCam != null && playCam.Follow)
        {
            return playCam.Follow.transform.position;
        }

        // Without a follow target, the point 50 units in front of the brain's transform is used.
        return cinemachineBrain.transform.position + cinemachineBrain.transform.forward * 50;
    }

            public static void UpdateBakeCamera() {}

            /// <summary>
            /// 禁用 LevelStreaming 组件。
            /// </summary>
            public static void DisableLevelStreaming()
    {
        // The component is disabled only when the facade, its world and the LevelStreaming
        // component all exist.
        if (WorldStreamFacade.Instance?.World?.LevelStreaming)
        {
            WorldStreamFacade.Instance.World.LevelStreaming.enabled = false;
        }
    }

            /// <summary>
            /// 切换 WorldStream 的 quality 档位。
            /// </summary>
            public static void ChangeQuality(int level)
    {
        WorldStreamFacade.Instance.ChangeQuality(level);
    }

    /// <summary>
    /// Holds one saved set of view ranges. ViewRange0 to ViewRange4 match layer settings 0 to 4.
    /// </summary>
    public struct ViewRange
    {
        public float ViewRange0;
        public float ViewRange1;
        public float ViewRange2;
        public float ViewRange3;
        public float ViewRange4;
    }
}
