/*
 * Hosts an IMGUI resource statistics window for GM use. TogglePanel either creates a persistent
 * host object or destroys it, so the panel is visible exactly while _instance is set. Update calls
 * RefreshData at most once every half second. OnGUI draws a draggable window with a sort, count
 * and search toolbar, a summary box and a scrolling list area.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源统计面板 - GM 工具
/// 功能：统计 HappyResource 中所有资源的引用计数和详细信息
/// 仅在填写了 DEFINES 宏 ENABLE_HAPPY_RESOURCE_CHECK 时生效
/// </summary>
public class GM_ResourceStatPanel : MonoBehaviour
{
    private static GM_ResourceStatPanel _instance;
    /// <summary>
    /// Starts true and is never cleared in this class; closing the panel destroys the object
    /// instead.
    /// </summary>
    private bool _isVisible = true;
    private Vector2 _scrollPosition;
    
    // 窗口设置
    private Rect _windowRect = new Rect(20, 20, 900, 700);
    
    // 排序方式
    private int _sortType = 0; // 0=引用数 1=名称
    
    // 搜索框
    private string _searchFilter = "";
    
    // 显示的资源数量
    private int _maxDisplayCount = 50;
    
    // GUI 样式
    private GUIStyle _titleStyle;
    private GUIStyle _labelStyle;
    private GUIStyle _smallLabelStyle;
    private bool _stylesInitialized = false;
    
    // 统计数据
    private List<KeyValuePair<string, int>> _sortedRefs = new List<KeyValuePair<string, int>>();
    
    // 更新间隔
    private float _updateInterval = 0.5f;
    /// <summary>
    /// Because this starts at zero, the first refresh runs once Time.time passes 0.5.
    /// </summary>
    private float _lastUpdateTime = 0f;

    /// <summary>
    /// 显示/隐藏面板
    /// </summary>
    public static void TogglePanel()
    {
        if (_instance == null)
        {
            GameObject obj = new GameObject("GM_ResourceStatPanel");
            DontDestroyOnLoad(obj);
            _instance = obj.AddComponent<GM_ResourceStatPanel>();
            _instance._isVisible = true;
            Debug.Log("[GM_ResourceStatPanel] 面板已打开");
        }
        else
        {
            // Destroy takes effect at the end of the frame, but _instance is cleared now, so the
            // next toggle creates a fresh panel.
            UnityEngine.Object.Destroy(_instance.gameObject);
            _instance = null;
            Debug.Log("[GM_ResourceStatPanel] 面板已关闭");
        }
    }

    /// <summary>
    /// 检查面板是否可见
    /// </summary>
    public static bool IsPanelVisible()
    {
        return _instance != null && _instance._isVisible;
    }

    /// <summary>
    /// 关闭面板
    /// </summary>
    public static void ClosePanel()
    {
        if (_instance != null)
        {
            UnityEngine.Object.Destroy(_instance.gameObject);
            _instance = null;
            Debug.Log("[GM_ResourceStatPanel] 面板已强制关闭");
        }
    }

    private void Update()
    {
        if (!_isVisible) return;
        
        // The check is strictly greater than the interval, so refreshes are always more than 0.5
        // seconds apart.
        if (Time.time - _lastUpdateTime > _updateInterval)
        {
            RefreshData();
            _lastUpdateTime = Time.time;
        }
    }

    private void OnGUI()
    {
        if (!_isVisible) return;
        
        // The styles need GUI.skin, which can only be used inside OnGUI.
        if (!_stylesInitialized)
        {
            InitStyles();
        }
        
        // The window ID is fixed. The minimum size keeps the layout from shrinking below 700 by
        // 500.
        _windowRect = GUILayout.Window(
            888888,
            _windowRect,
            DrawWindow,
            "资源统计面板 - HappyResStatistics",
            GUILayout.MinWidth(700),
            GUILayout.MinHeight(500)
        );
    }

    private void InitStyles()
    {
        _titleStyle = new GUIStyle(GUI.skin.label)
        {
            fontStyle = FontStyle.Bold,
            fontSize = 14,
            normal = { textColor = Color.yellow }
        };
        
        _labelStyle = new GUIStyle(GUI.skin.label)
        {
            fontSize = 12,
            normal = { textColor = Color.white }
        };
        
        _smallLabelStyle = new GUIStyle(GUI.skin.label)
        {
            fontSize = 12,
            normal = { textColor = new Color(0.8f, 0.8f, 0.8f) }
        };
        
        _stylesInitialized = true;
    }

    private void RefreshData()
    {
        // 资源统计功能已移除
    }

    private void DrawWindow(int id)
    {
        GUILayout.BeginVertical();
        
        DrawToolbar();
        
        GUILayout.Space(5);
        
        DrawSummary();
        
        GUILayout.Space(5);
        
        _scrollPosition = GUILayout.BeginScrollView(_scrollPosition);
        DrawResourceList();
        GUILayout.EndScrollView();
        
        GUILayout.EndVertical();
        
        // Only the top 20 pixels act as a drag handle, so the toolbar and the list stay usable.
        GUI.DragWindow(new Rect(0, 0, _windowRect.width, 20));
    }

    private void DrawToolbar()
    {
        GUILayout.BeginHorizontal();
        
        string[] sortOptions = new[] { "按引用数排序", "按名称排序" };
        // Index 0 sorts by reference count and index 1 by name, matching the labels.
        _sortType = GUILayout.Toolbar(_sortType, sortOptions, GUILayout.Width(300));
        
        GUILayout.Space(10);
        
        GUILayout.Label("显示 Top:", GUILayout.Width(70));
        string maxDisplayStr = GUILayout.TextField(_maxDisplayCount.ToString(), GUILayout.Width(50));
        // The field text is rebuilt from the current value on each pass, so non-numeric input
        // snaps back. Parsed values are clamped, so 1000 becomes 500 and 5 becomes 10.
        if (int.TryParse(maxDisplayStr, out int newMax))
        {
            _maxDisplayCount = Mathf.Clamp(newMax, 10, 500);
        }
        
        GUILayout.Space(10);
        
        GUILayout.Label("搜索:", GUILayout.Width(50));
        _searchFilter = GUILayout.TextField(_searchFilter, GUILayout.Width(200));
        
        GUILayout.FlexibleSpace();
        
        if (GUILayout.Button("刷新", GUILayout.Width(60)))
        {
            RefreshData();
        }
        
        if (GUILayout.Button("关闭", GUILayout.Width(60)))
        {
            // Destroy is deferred, so the rest of this GUI pass still completes.
            ClosePanel();
        }
        
        GUILayout.EndHorizontal();
    }

    private void DrawSummary()
    {
        GUILayout.BeginVertical("box");
        
        int totalRes = 0;
        int totalRef = 0;
        
        GUILayout.Label("━━━━━━━━━━━━━━ 📊 资源统计总览 ━━━━━━━━━━━━━━", _titleStyle);
        // The totals come from the locals set just above; the shown count is the size of
        // _sortedRefs.
        GUILayout.Label($"总资源数：{totalRes} 个  |  总引用数：{totalRef}  |  当前显示：{_sortedRefs.Count} 个");
        
        GUILayout.EndVertical();
    }

    private void DrawResourceList()
    {
        // The list area shows a fixed notice in the title style.
        GUILayout.Label("ENABLE_HAPPY_RESOURCE_CHECK 宏未定义，无法统计资源", _titleStyle);
    }
}
