/*
 * Keeps the game window's size, full-screen flag and aspect ratio in step with PlayerPrefs and
 * Unity's Screen. Init loads, repairs and applies the saved state, then subscribes to a
 * screen-change event that only marks the width limit dirty. RefreshScreenData consumes that flag
 * to recompute maxWidthPixel from the monitor width, then copies Screen's size into the cache and
 * saves it when it fits the ratio. HookSetSizeEvent handles Win32 drag-resizing by snapping the
 * proposed rectangle to the static _ratio within the width limits. SaveResolution writes nothing
 * before Init has run, and Uninit removes the event handler.
 */
using System;
using HappyEngine;
using HappyEngine.Base;
using UnityEngine;
using System.Runtime.InteropServices;
using AKSceneSpace;
using UnityEngine.SceneManagement;
/// <summary>
/// 分辨率管理器
/// </summary>
[LuaWhiteList]
public class ResolutionManager : Singleton<ResolutionManager>
{
    /// <summary>
    /// 设备的窗口宽度最小值
    /// </summary>
    [LuaExportWhiteList]
    public static int minWidthPixel = 480;

    /// <summary>
    /// 设备的窗口宽度最大值
    /// </summary>
    [LuaExportWhiteList]
    public static int maxWidthPixel = 3840;

    /// <summary>
    /// 实际操作占屏幕宽度的比例，200 为满宽
    /// </summary>
    private static int _precentWidthOperate = 200;

    /// <summary>
    /// 运行时的当前分辨率
    /// </summary>
    private UnityEngine.Vector2Int _resolution = new Vector2Int(1920, 1080);//分辨率的默认值
    [LuaExportWhiteList]
    public Vector2Int resolution => _resolution;

    /// <summary>
    /// 当前项目的分辨率比。
    /// </summary>
    private static float _ratio = 1.7777778f;

    /// <summary>
    /// 当前窗口大小是否设置为全屏。
    /// </summary>
    private bool _isFullScreen;
    [LuaExportWhiteList]
    public bool IsFullScreen => _isFullScreen;
    /// <summary>
    /// Read by SaveResolution through the singleton instance; until Init sets it, resolution
    /// changes are not written to the ResolutionX/Y and IsFullScreen keys.
    /// </summary>
    private bool _bInit = false;

    /// <summary>
    /// 设置设备浏览器页面操作实际占比宽度
    /// </summary>
    /// <param name="precentWidthOperate"></param>
    [LuaExportWhiteList]
    public static void SetOperatScreenWidthPrecent(int precentWidthOperate)
    {
        // Share of the monitor width out of 200, not 100: 100 limits the window to half the screen
        // width, and 200 to all of it.
        _precentWidthOperate = precentWidthOperate;
        RefreshMaxWidthPixel();
    }

    /// <summary>
    /// 初始化参数
    /// </summary>
    /// <returns></returns>
    [LuaExportWhiteList]
    public override bool Init()
    {
        _bInit = true;
        // 初始加载参数
        LoadResolution();
        // 监听屏幕参数刷新系统
        ScreenParametersManager.onScreenResolutionChanged += SetMaxWidthPixelDirty;
        return true;
    }
    // 仅是设置了正确的窗口分辨率（宽高比）
    // 指定分辨率，且为窗口化
    [LuaExportWhiteList]
    public void SetResolution(int x, int y)
    {
        _isFullScreen = false;
        // Float division sets the ratio that drag-resizing enforces and that RefreshResolution
        // compares windowed sizes against; 1280 and 720 give 1.7778.
        _ratio = (float)x / y;
        _resolution = new Vector2Int(x, y);
        // These ratio keys are separate from ResolutionX/Y, and LoadResolution uses them on the
        // next start to repair a saved size that no longer fits.
        PlayerPrefs.SetInt("ResolutionRatioX", x);
        PlayerPrefs.SetInt("ResolutionRatioY", y);
        // Skipped before Init; when it runs, it also records the window as not full screen.
        SaveResolution(x, y, false);
        Screen.SetResolution(x, y, FullScreenMode.Windowed);
    }
    // 全屏
    [LuaExportWhiteList]
    public void SetFullScreen()
    {
        _isFullScreen = true;
        // Only the flag is saved; the stored window size and ratio stay as they were for a later
        // return to windowed mode.
        PlayerPrefs.SetInt("IsFullScreen", 1);
        Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, FullScreenMode.FullScreenWindow);
    }
    // 将窗口扩展样式从 WS_EX_APPWINDOW 改为 WS_EX_TOOLWINDOW
    [WWise_IgnoreEvent]
    public static void RestoreMaximizeStyle()
    {
        if (ScreenParametersManager.DefaultDisplayHandle != System.IntPtr.Zero)
        {
            int currentStyle = GetWindowLong(ScreenParametersManager.DefaultDisplayHandle, GWL_EXSTYLE);
            // Clears the app-window bit, sets the tool-window bit and keeps every other bit; for
            // example, 0x00040100 becomes 0x00000180.
            currentStyle = (currentStyle & (~WS_EX_APPWINDOW)) | WS_EX_TOOLWINDOW;
            SetWindowLongPtr(ScreenParametersManager.DefaultDisplayHandle, GWL_EXSTYLE, new System.IntPtr(currentStyle));
        }
    }

    /// <summary>
    /// 修改窗口扩展样式后隐藏窗口
    /// </summary>
    [WWise_IgnoreEvent]
    public void ApplyMaximizeFix()
    {
        RestoreMaximizeStyle();
        // 隐藏窗口
        if (ScreenParametersManager.DefaultDisplayHandle != System.IntPtr.Zero)
        {
            ShowWindow(ScreenParametersManager.DefaultDisplayHandle, 0);
        }
    }

    /// <summary>
    /// Size, full-screen flag and ratio are loaded and repaired first, and only then applied to
    /// Screen.
    /// </summary>
    private void LoadResolution()
    {
        if (PlayerPrefs.HasKey("ResolutionX") && PlayerPrefs.HasKey("ResolutionY"))
        {
            _resolution = new Vector2Int(PlayerPrefs.GetInt("ResolutionX"), PlayerPrefs.GetInt("ResolutionY"));
        }
        else
        {
            _resolution = new Vector2Int(Screen.currentResolution.width, Screen.currentResolution.height);
        }
        _isFullScreen = PlayerPrefs.GetInt("IsFullScreen", 1) == 1;
        // 恢复上次退出的比例（避免换显示器后按当前分辨率反推得到错误比例）
        int savedRatioX = PlayerPrefs.GetInt("ResolutionRatioX", 0);
        int savedRatioY = PlayerPrefs.GetInt("ResolutionRatioY", 0);
        // 如果保存的分辨率看起来不合理，则按保存的比例重新计算
        if (savedRatioX > 0 && savedRatioY > 0)
        {
            // The saved ratio keys win over the ratio of the saved size, which may be stale after
            // a monitor change.
            _ratio = (float)savedRatioX / savedRatioY;
            float actualRatio = (float)_resolution.x / _resolution.y;
            // Rebuilds the size when it is 0.01 or more off the saved ratio, or narrower than
            // minWidthPixel: keys 16x9 with a saved 1280x900 (ratio 1.42) give 1280x720.
            if (Mathf.Abs(actualRatio - _ratio) >= 0.01f|| _resolution.x < minWidthPixel)
            {
                GS_Debug.LogFormat(LogType.Warning, true, "[Resolution] LoadResolution repair: saved={0}x{1} ratio={2}, rebuild by intent ratio={3}", _resolution.x, _resolution.y, actualRatio, _ratio);
                // Uses whatever maxWidthPixel holds now: its initial 3840 unless
                // SetOperatScreenWidthPrecent already ran.
                int fixedWidth = Mathf.Clamp(_resolution.x, minWidthPixel, maxWidthPixel);
                _resolution = new Vector2Int(fixedWidth, Mathf.RoundToInt(fixedWidth / _ratio));
            }
        }
        else
        {
            // With no ratio keys, a width under minWidthPixel or a non-positive height falls back
            // to 1920x1080, which also keeps the division below from using zero.
            if (_resolution.x < minWidthPixel || _resolution.y <= 0)
            {
                GS_Debug.LogFormat(LogType.Warning, true, "[Resolution] LoadResolution repair(no ratio key): saved={0}x{1}, fallback 1920x1080", _resolution.x, _resolution.y);
                _resolution = new Vector2Int(1920, 1080); 
            }
            _ratio = (float)_resolution.x / _resolution.y;
        }
        // Full screen uses the monitor's resolution; the cached windowed size is kept for a later
        // switch back.
        if (_isFullScreen)
        {
            UnityEngine.Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, FullScreenMode.FullScreenWindow);
        }
        else
        {
            UnityEngine.Screen.SetResolution(_resolution.x, _resolution.y, FullScreenMode.Windowed);
        }
    }
    /// <summary>
    /// 屏幕参数刷新（取代 Update 屏幕变化检测）
    /// </summary>
    public void RefreshScreenData()
    {
        // 屏幕参数改变后刷新最大宽度
        if (_bSetMaxWidthPixelDirty)
        {
            // Cleared before the refresh, so any number of screen-change events since the last
            // call cause one recompute.
            _bSetMaxWidthPixelDirty = false;
            RefreshMaxWidthPixel();
        }
        // 时时获取屏幕分别率的值（窗口大小）
        RefreshResolution();
    }

    /// <summary>
    /// 刷新屏幕分辨率（窗口宽高）
    /// </summary>
    private void RefreshResolution()
    {
        // 只有当窗口分辨率确实发生变化时，才继续执行后续逻辑
        if (_resolution.x != Mathf.RoundToInt(Screen.width) || _resolution.y != Mathf.RoundToInt(Screen.height)||_isFullScreen!=Screen.fullScreen)
        {
            // The cache follows Screen whenever it changes, even when the new size is off the
            // ratio and is not saved.
            _resolution = new Vector2Int(Mathf.RoundToInt(Screen.width), Mathf.RoundToInt(Screen.height));
            _isFullScreen = Screen.fullScreen;
            float actualRatio = (float)_resolution.x / _resolution.y;
            // 检测当前比例与配置比例是否一致，全屏时强制保存（换显示器后屏幕变化必须保存比例）
            bool ratioGood = _isFullScreen || Mathf.Abs(actualRatio - _ratio) < 0.01f;
            if (ratioGood)
            {
                SaveResolution(_resolution.x, _resolution.y, _isFullScreen);
            }
        }
    }

    /// <summary>
    /// 窗口拖拽改变大小时按固定比例限制窗口矩形
    /// </summary>
    public static void HookSetSizeEvent(IntPtr hWnd, IntPtr wParam, IntPtr lParam)
    {
        // 读取原始矩形数据
        RECT originalRect = (RECT)Marshal.PtrToStructure(lParam, typeof(RECT));

        // 获取外框和客户区矩形
        RECT windowRect;
        windowRect = new RECT();
        // Border sizes come from the window at DefaultDisplayHandle, not from hWnd; lParam holds
        // the proposed outer rectangle and wParam the edge being dragged.
        GetWindowRect(ScreenParametersManager.DefaultDisplayHandle, ref windowRect);
        RECT clientRect;
        clientRect = new RECT();
        GetClientRect(ScreenParametersManager.DefaultDisplayHandle, ref clientRect);

        // 计算边框宽度（外框尺寸 - 客户区尺寸）
        int borderWidth = (windowRect.right - windowRect.left) - (clientRect.right - clientRect.left);
        int borderHeight = (windowRect.bottom - windowRect.top) - (clientRect.bottom - clientRect.top);

        // Turns the proposed outer rectangle into a client rectangle by trimming the borders from
        // the right and bottom; they are added back before the rectangle is written out.
        originalRect.right -= borderWidth;
        originalRect.bottom -= borderHeight;

        // 计算限制后的客户区尺寸
        int maxClientWidth = minWidthPixel;
        // maxClientWidth/Height hold the lower bound from minWidthPixel, and minClientWidth/Height
        // the upper bound from maxWidthPixel; at ratio 16/9 with 480 and 3840, these are 480x270
        // and 3840x2160.
        int maxClientHeight = Mathf.RoundToInt(minWidthPixel / _ratio);
        int minClientWidth = maxWidthPixel;
        int minClientHeight = Mathf.RoundToInt(maxWidthPixel / _ratio);
        // If the upper bound has dropped below the lower one, the upper bound is set to the lower,
        // pinning the client size to it.
        if (minClientWidth < maxClientWidth)
        {
            GS_Debug.LogFormat(LogType.Error, true,
                "[Resolution] HookSetSizeEvent abnormal: maxWidth={0} < minWidth={1}, ratio={2}, force fallback",
                minClientWidth, maxClientWidth, _ratio);
            minClientWidth = maxClientWidth;
            minClientHeight = maxClientHeight;
        }
        // Width and height are clamped separately; the switch below then recomputes one of them
        // from the other through _ratio.
        int clientWidth = Mathf.Clamp(originalRect.right - originalRect.left, maxClientWidth, minClientWidth);
        int clientHeight = Mathf.Clamp(originalRect.bottom - originalRect.top, maxClientHeight, minClientHeight);

        // 处理不同边拖拽类型
        switch (wParam.ToInt32())
        {
            // The left and right edges are driven by width and set the height; dragging the left
            // edge keeps the right edge in place. A client width of 1600 at 16/9 gives height 900.
            case WMSZ_LEFT:   // 左边
                originalRect.left = originalRect.right - clientWidth;
                originalRect.bottom = originalRect.top + Mathf.RoundToInt(clientWidth / _ratio); // 保持比例
                break;
            case WMSZ_RIGHT:   // 右边
                originalRect.right = originalRect.left + clientWidth;
                originalRect.bottom = originalRect.top + Mathf.RoundToInt(clientWidth / _ratio); // 保持比例
                break;
            case WMSZ_TOP:   // 上边
                originalRect.top = originalRect.bottom - clientHeight;
                originalRect.right = originalRect.left + Mathf.RoundToInt(clientHeight * _ratio); // 保持比例
                break;
            case WMSZ_BOTTOM:   // 下边
                originalRect.bottom = originalRect.top + clientHeight;
                originalRect.right = originalRect.left + Mathf.RoundToInt(clientHeight * _ratio); // 保持比例
                break;
            // Every corner is driven by width, and the corner opposite the dragged one stays
            // fixed.
            case WMSZ_BOTTOMRIGHT:   // 右下角
                originalRect.right = originalRect.left + clientWidth;
                originalRect.bottom = originalRect.top + Mathf.RoundToInt(clientWidth / _ratio);
                break;
            case WMSZ_BOTTOMLEFT:   // 左下角
                originalRect.left = originalRect.right - clientWidth;
                originalRect.bottom = originalRect.top + Mathf.RoundToInt(clientWidth / _ratio);
                break;
            case WMSZ_TOPLEFT:   // 左上角：以右下角为基准
                originalRect.left = originalRect.right - clientWidth;
                originalRect.top = originalRect.bottom - Mathf.RoundToInt(clientWidth / _ratio);
                break;
            case WMSZ_TOPRIGHT:    // 右上角：以左下角为基准
                originalRect.right = originalRect.left + clientWidth;
                originalRect.top = originalRect.bottom - Mathf.RoundToInt(clientWidth / _ratio);
                break;

        }

        // Restores the outer size; for an unlisted wParam the switch changed nothing, so the
        // original rectangle is written back unchanged.
        originalRect.right += borderWidth;
        originalRect.bottom += borderHeight;

        // 写入修改后的矩形
        Marshal.StructureToPtr(originalRect, lParam, true);
    }
    /// <summary>
    /// 保存窗口分辨率与全屏状态
    /// </summary>
    /// <param name="clientWidth"></param>
    /// <param name="clientHeight"></param>
    /// <param name="bFullScreen"></param>
    private static void SaveResolution(int clientWidth, int clientHeight, bool bFullScreen)
    {
        // 初始化之后才保存
        if (!HappyEngine.Base.Singleton<ResolutionManager>.Instance._bInit)
        {
            return;
        }
        PlayerPrefs.SetInt("ResolutionX", clientWidth);
        PlayerPrefs.SetInt("ResolutionY", clientHeight);
        PlayerPrefs.SetInt("IsFullScreen",bFullScreen?1:0);
    }
    /// <summary>
    /// 刷新最大分辨率 添加值改变和用户操作占比激活
    /// </summary>
    private static void RefreshMaxWidthPixel()
    {
        int srcScreenWidth = Screen.currentResolution.width;
        // 当屏幕宽度取到异常小值时跳过，保持当前 maxWidthPixel
        if (srcScreenWidth < minWidthPixel)
        {
            GS_Debug.LogFormat(LogType.Warning, true,
                "[Resolution] RefreshMaxWidthPixel skip: screenWidth={0} < min={1}, keep maxWidthPixel={2}",
                srcScreenWidth, minWidthPixel, maxWidthPixel);
            return;
        }
        // Integer math, truncated: 150 on a 2560-wide monitor gives 1920.
        int curSrcValue = (int)(_precentWidthOperate* srcScreenWidth / 200);
        int iSrcMaxWidthPixel = maxWidthPixel;
         // Clamped to minWidthPixel..3840, so a wide monitor at full share still caps the limit at
         // 3840.
         maxWidthPixel =Mathf.Clamp(
             curSrcValue
             , minWidthPixel, 3840);
        GS_Debug.LogFormat(LogType.Log, true,
            "[Resolution] RefreshMaxWidthPixel: screenWidth={0} maxWidthPixel {1} -> {2}",
            srcScreenWidth, 
            iSrcMaxWidthPixel, maxWidthPixel);
    }
    /// <summary>
    /// 屏幕参数改变后需要刷新最大宽度
    /// </summary>
    private static bool _bSetMaxWidthPixelDirty = false;
    /// <summary>
    /// 屏幕参数改变事件回调
    /// </summary>
    private static void SetMaxWidthPixelDirty()
    {
        // Only flags the change; the recompute waits for the next RefreshScreenData.
        _bSetMaxWidthPixelDirty = true;
    }

    #region Windows 钩子
    [DllImport("user32.dll")]
    private static extern bool ShowWindow(IntPtr hWnd, int windowSize);

    [DllImport("user32.dll", SetLastError = true)]
    private static extern bool GetWindowRect(IntPtr hWnd, ref RECT rectWindow);

    [DllImport("user32.dll")]
    private static extern bool GetClientRect(IntPtr hWnd, ref RECT rectClient);
    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    private static extern IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex, System.IntPtr dwNewLong);

    [DllImport("user32.dll")]
    private static extern int GetWindowLong(IntPtr hWnd, int nIndex);
    /// <summary>
    /// win32 矩形
    /// </summary>
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }


    private const int GWL_EXSTYLE = -20;
    private const int WS_EX_APPWINDOW = 0x00040000;
    private const int WS_EX_TOOLWINDOW = 0x00000080;
    // 拖拽类型 来自winUser.h
    private const int WMSZ_LEFT = 1;
    private const int WMSZ_RIGHT = 2;
    private const int WMSZ_TOP = 3;
    private const int WMSZ_TOPLEFT = 4;
    private const int WMSZ_TOPRIGHT = 5;
    private const int WMSZ_BOTTOM = 6;
    private const int WMSZ_BOTTOMLEFT = 7;
    private const int WMSZ_BOTTOMRIGHT = 8;

    #endregion
    [WWise_IgnoreEvent]
    public override void Uninit()
    {
        // Removes the handler added in Init, so later screen changes no longer set the dirty flag.
        ScreenParametersManager.onScreenResolutionChanged -= SetMaxWidthPixelDirty;
    }
}
