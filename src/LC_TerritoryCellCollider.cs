/*
 * Turns mouse input on a map cell's collider into single-click, double-tap and hover callbacks,
 * and tints the cell's sibling dikuai renderer. Every cell shares the static callbacks and input
 * flags, which the static setters assign. Each instance keeps its own press, click-timing and
 * hover state. A release within the drag threshold either starts a pending single click, which
 * Update fires 0.2 s later, or, if it follows the previous click within that window, cancels the
 * pending click and raises a double tap with a raycast hit point. The color and Choosed methods do
 * nothing unless Awake found the sibling nodes.
 */
using UnityEngine;
using System;

/// <summary>
/// 领地格子碰撞组件 - 处理点击、双击与悬浮事件
/// </summary>
[DefaultExecutionOrder(1000)]
public class LC_TerritoryCellCollider : MonoBehaviour
{
    #region 事件定义
    
    /// <summary>
    /// Static, so one registration serves every cell; the handler receives the clicked cell's map
    /// id.
    /// </summary>
    private static Action<int> s_onCellClicked = null;  // 格子点击事件
    
    private static Action<int, float, float, float> s_onCellDoubleTapped = null;  // 双击事件，参数：mapId, worldX, worldY, worldZ
    
    private static Action<int> s_onCellHoverEnter = null;  // 悬浮进入事件
    
    private static Action<int> s_onCellHoverExit = null;  // 悬浮退出事件

    /// <summary>
    /// Checked only in OnMouseUp, so hover callbacks and a click already pending in Update still
    /// fire while it is set.
    /// </summary>
    private static bool s_bDisableAllInput = false;  // 是否禁用所有输入
    
    /// <summary>
    /// When false, OnMouseUp raises the single click at once and records no click time, so no
    /// double tap can follow.
    /// </summary>
    private static bool s_bInputEnabled = true;  // 是否允许双击检测（默认允许）

    /// <summary>
    /// Yellow, used both for highlight and as SetColorByType's fallback for unknown type numbers.
    /// </summary>
    private static readonly Color s_kDefaultColor = new Color(1f, 1f, 0f, 1f);  // 默认颜色
    private static readonly Color s_kHalfColor = new Color(0.4f, 0.4f, 0.4f, 1f);  // 变暗颜色
    private static readonly Color s_kGreenColor = new Color(0f, 1f, 0f, 1f);  // 绿色
    private static readonly Color s_kOrangeColor = new Color(1f, 0.5f, 0f, 1f);  // 橙色
    private static readonly Color s_kRedColor = new Color(1f, 0f, 0f, 1f);  // 红色

    /// <summary>
    /// Every cell's LateUpdate tries to run it, and s_iLastLateUpdateFrame lets only the first one
    /// in each frame call it.
    /// </summary>
    private static Action s_onLateUpdateForCameraTween = null;  // LateUpdate 帧回调
    /// <summary>
    /// -1 never equals Time.frameCount, so a freshly set callback runs in the current frame.
    /// </summary>
    private static int s_iLastLateUpdateFrame = -1;  // 上次触发 LateUpdate 回调的帧号
    
    #endregion
    
    #region 数据定义
    
    /// <summary>
    /// Serialized so a value set in the editor is kept; SetMapId overwrites it at runtime, and
    /// every callback reports this value.
    /// </summary>
    [SerializeField]
    private int m_iMapId;  // 地块ID，用于主控程序查表获取其他信息
    
    #endregion
    
    #region 内部变量
    
    /// <summary>
    /// Set only by a press that did not land on UI; OnMouseUp ignores releases without it, so a
    /// press that began over UI never counts.
    /// </summary>
    private bool m_bIsPointerDown;  // 记录鼠标是否按下
    private Vector3 m_kPointerDownPosition;  // 鼠标按下时的位置
    
    /// <summary>
    /// Stays 0 until the first single click; a double tap resets it to 0, so a third quick release
    /// starts a new single click instead of another double tap.
    /// </summary>
    private float m_fLastClickTime;  // 记录上次点击时间，用于双击检测
    private const float DOUBLE_CLICK_TIME = 0.2f;  // 双击时间间隔（秒）
    /// <summary>
    /// Compared in screen pixels with the distance from press to release: a 4.9 px move is a click,
    /// and 5 px or more is treated as a drag and dropped.
    /// </summary>
    private const float DRAG_THRESHOLD = 5f;  // 拖动阈值（像素）
    
    /// <summary>
    /// 0 means nothing is pending; a positive value is the Time.time of the click that Update fires
    /// once 0.2 s have passed.
    /// </summary>
    private float m_fPendingClickTime;  // 等待处理的单击时间
    /// <summary>
    /// Copied at click time, so the delayed callback reports the id the cell had when clicked, even
    /// if SetMapId runs in between.
    /// </summary>
    private int m_iPendingClickMapId;  // 等待处理的单击mapId
    
    /// <summary>
    /// Stops repeated enter or exit messages from firing the hover callbacks twice.
    /// </summary>
    private bool m_bIsHovering;  // 记录鼠标是否悬浮在格子上
    
    #endregion
    
    #region Unity 生命周期
    
    /// <summary>
    /// All three node references are overwritten by the search in Awake, so an inspector assignment
    /// is replaced, possibly with null.
    /// </summary>
    [SerializeField]
    private Transform m_kNameTransform;  // name 节点的 Transform 引用
    
    [SerializeField]
    private Transform m_kDikuaiTransform;  // dikuai 节点的 Transform 引用
    
    [SerializeField]
    private Transform m_kChoosedTransform;  // Choosed 节点的 Transform 引用

    private Renderer m_kDikuaiRenderer;  // dikuai 节点的 Renderer（运行时持有材质实例）
    private Material m_kDikuaiMaterial;  // dikuai 材质副本，每格子独立
    /// <summary>
    /// Read once in Awake; the highlight and half-tone methods restore it when switched off, while
    /// SetColorByType never returns to it.
    /// </summary>
    private Color m_kLastColor;  // dikuai 材质的原始颜色
    
    /// <summary>
    /// Awake 方法 - 在组件初始化时调用，用于获取引用
    /// </summary>
    private void Awake()
    {
        // 获取 name 节点
        m_kNameTransform = FindChildByPrefix(transform.parent, "name");
        // A missing node only logs a warning; GetNameTransform then returns null to its callers.
        if (m_kNameTransform == null)
        {
            Debug.LogWarning($"[LC_TerritoryCellCollider] {gameObject.name} 缺少 name 节点");
        }
        
        // 获取 dikuai 节点
        m_kDikuaiTransform = FindChildByPrefix(transform.parent, "dikuai");
        if (m_kDikuaiTransform == null)
        {
            Debug.LogWarning($"[LC_TerritoryCellCollider] {gameObject.name} 缺少 dikuai 节点");
        }
        else
        {
            // 获取 dikuai 的 Renderer，创建材质副本，避免所有格子共用同一材质
            m_kDikuaiRenderer = m_kDikuaiTransform.GetComponent<Renderer>();
            if (m_kDikuaiRenderer != null)
            {
                // This component owns the copy, and OnDestroy releases it because materials
                // created at runtime are not destroyed with the GameObject.
                m_kDikuaiMaterial = new Material(m_kDikuaiRenderer.sharedMaterial);
                m_kDikuaiRenderer.material = m_kDikuaiMaterial;
                // All tint methods write this same property, so this is the value they restore.
                m_kLastColor = m_kDikuaiMaterial.GetColor("_BaseColor");
            }
        }
        
        // 获取 Choosed 节点（默认关闭）
        m_kChoosedTransform = FindChildByPrefix(transform.parent, "Choosed");
        if (m_kChoosedTransform != null)
        {
            // Hidden from the start; SetChoosedActive is the only code here that shows it again.
            m_kChoosedTransform.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Start 方法 - 在第一帧更新前调用
    /// </summary>
    private void Start()
    {
    }

    /// <summary>
    /// OnDestroy 方法 - 销毁格子独立的材质副本
    /// </summary>
    private void OnDestroy()
    {
        if (m_kDikuaiMaterial != null)
        {
            Destroy(m_kDikuaiMaterial);
            m_kDikuaiMaterial = null;
        }
    }
    
    /// <summary>
    /// Update 方法 - 每帧调用一次，用于处理单击延迟检测
    /// </summary>
    private void Update()
    {
        // 检查是否有等待处理的单击事件（超过双击时间间隔后触发）
        if (m_fPendingClickTime > 0 && 
            (Time.time - m_fPendingClickTime) >= DOUBLE_CLICK_TIME)
        {
            // 触发单击事件
            if (s_onCellClicked != null)
            {
                // Example: a release at Time.time 3.00 stores 3.00, and the first frame at or past
                // 3.20 calls the handler here, unless a second release before then zeroed the
                // pending time.
                s_onCellClicked(m_iPendingClickMapId);
            }
            else
            {
                // The pending click is cleared below even without a handler, so the warning
                // appears once per click.
                Debug.LogWarning($"[LC_TerritoryCellCollider] 单击回调未注册，mapId={m_iPendingClickMapId}");
            }
            
            // 清除等待状态
            m_fPendingClickTime = 0f;
            m_iPendingClickMapId = 0;
        }
    }

    /// <summary>
    /// LateUpdate 方法 - 每帧最多触发一次 LateUpdate 帧回调
    /// </summary>
    private void LateUpdate()
    {
        if (s_onLateUpdateForCameraTween == null)
        {
            return;
        }

        int iFrame = Time.frameCount;
        // Every active cell runs LateUpdate, so without this frame check the callback would run
        // once per cell each frame.
        if (s_iLastLateUpdateFrame == iFrame)
        {
            return;
        }

        s_iLastLateUpdateFrame = iFrame;
        s_onLateUpdateForCameraTween();
    }
    
    #endregion
    
    #region 内部方法
    
    /// <summary>
    /// 查找指定前缀的子节点
    /// </summary>
    private Transform FindChildByPrefix(Transform parent, string prefix)
    {
        // Only direct children of the parent are scanned, in hierarchy order, and the first prefix
        // match wins. StartsWith without a comparison argument is case- and culture-sensitive. A
        // cell with no parent would fail here during Awake.
        foreach (Transform child in parent)
        {
            if (child.name.StartsWith(prefix))
            {
                return child;
            }
        }
        return null;
    }
    
    /// <summary>
    /// 设置地块ID
    /// </summary>
    public void SetMapId(int mapId)
    {
        m_iMapId = mapId;
    }
    
    /// <summary>
    /// 获取地块ID
    /// </summary>
    public int GetMapId()
    {
        return m_iMapId;
    }


    /// <summary>
    /// 获取 name 节点的 Transform
    /// </summary>
    public Transform GetNameTransform()
    {
        return m_kNameTransform;
    }

    /// <summary>
    /// 设置高亮颜色（关闭时恢复原始颜色）
    /// </summary>
    public void SetColorHighlight(bool isHighlight)
    {
        if (m_kDikuaiMaterial == null)
        {
            return;
        }

        // Switching off restores the color read in Awake, not one set by SetColorByType or
        // SetColorHalf, so the last call decides what shows.
        Color targetColor = isHighlight ? s_kDefaultColor : m_kLastColor;
        m_kDikuaiMaterial.SetColor("_BaseColor", targetColor);
    }
    
    /// <summary>
    /// 设置颜色变暗（关闭时恢复原始颜色）
    /// </summary>
    public void SetColorHalf(bool isHalf)
    {
        if (m_kDikuaiMaterial == null)
        {
            return;
        }
        
        Color targetColor = isHalf ? s_kHalfColor : m_kLastColor;
        m_kDikuaiMaterial.SetColor("_BaseColor", targetColor);
    }

    /// <summary>
    /// 按类型设置颜色：1 绿色，2 橙色，3 红色，其他为默认颜色
    /// </summary>
    public void SetColorByType(int colorType)
    {
        if (m_kDikuaiMaterial == null)
        {
            return;
        }

        Color targetColor;
        // Example: 2 gives orange (1, 0.5, 0), while 0, 4 or -1 all fall through to the default
        // yellow.
        switch (colorType)
        {
            case 1:
                targetColor = s_kGreenColor;
                break;
            case 2:
                targetColor = s_kOrangeColor;
                break;
            case 3:
                targetColor = s_kRedColor;
                break;
            default:
                targetColor = s_kDefaultColor;
                break;
        }
        m_kDikuaiMaterial.SetColor("_BaseColor", targetColor);
    }

    /// <summary>
    /// 设置 Choosed 节点的显示状态
    /// </summary>
    public void SetChoosedActive(bool isActive)
    {
        if (m_kChoosedTransform == null)
        {
            return;
        }

        m_kChoosedTransform.gameObject.SetActive(isActive);
    }
    
    #endregion
    
    #region 静态方法 - 事件管理

    /// <summary>
    /// 设置格子点击事件回调
    /// </summary>
    public static void SetOnCellClicked(Action<int> callback)
    {
        // Replaces rather than adds, so one handler is registered at a time; passing null makes
        // clicks log warnings instead.
        s_onCellClicked = callback;
    }

    /// <summary>
    /// 设置格子双击事件回调
    /// </summary>
    public static void SetOnCellDoubleTapped(Action<int, float, float, float> callback)
    {
        s_onCellDoubleTapped = callback;
    }

    /// <summary>
    /// 设置悬浮进入事件回调
    /// </summary>
    public static void SetOnCellHoverEnter(Action<int> callback)
    {
        s_onCellHoverEnter = callback;
    }

    /// <summary>
    /// 设置悬浮退出事件回调
    /// </summary>
    public static void SetOnCellHoverExit(Action<int> callback)
    {
        s_onCellHoverExit = callback;
    }

    /// <summary>
    /// 设置是否禁用所有输入
    /// </summary>
    public static void SetDisableAllInput(bool bDisable)
    {
        s_bDisableAllInput = bDisable;
    }

    /// <summary>
    /// 设置是否允许双击检测（关闭时点击立即按单击处理）
    /// </summary>
    public static void SetInputEnabled(bool bEnabled)
    {
        s_bInputEnabled = bEnabled;
    }

    /// <summary>
    /// 设置 LateUpdate 帧回调
    /// </summary>
    public static void SetOnLateUpdateCallback(Action callback)
    {
        s_onLateUpdateForCameraTween = callback;
        // Resetting the frame marker lets the new callback run in this frame, even if the previous
        // one already ran.
        s_iLastLateUpdateFrame = -1;
    }

    /// <summary>
    /// 清除 LateUpdate 帧回调
    /// </summary>
    public static void ClearLateUpdateCallback()
    {
        // The frame marker is left as it is; the next SetOnLateUpdateCallback resets it.
        s_onLateUpdateForCameraTween = null;
    }

    /// <summary>
    /// 清除所有回调
    /// </summary>
    public static void ClearAllCallbacks()
    {
        s_onCellClicked = null;
        s_onCellDoubleTapped = null;
        s_onCellHoverEnter = null;
        s_onCellHoverExit = null;
        // Also returns both input flags to their defaults, so every cell accepts input again with
        // double-tap detection on.
        s_bDisableAllInput = false;
        s_bInputEnabled = true;
        ClearLateUpdateCallback();
    }
    
    #endregion
    
    #region Unity 鼠标事件处理

    /// <summary>
    /// 鼠标按下事件处理
    /// </summary>
    private void OnMouseDown()
    {
        // 指针在 UI 上时忽略
        if (MyInput.IsUIHover(null))
        {
            // When UI hover is reported, the press is not recorded, so the matching release is
            // ignored too.
            return;
        }

        m_bIsPointerDown = true;
        m_kPointerDownPosition = Input.mousePosition;
    }
    
    /// <summary>
    /// 鼠标抬起事件处理（当物体上抬起鼠标）
    /// </summary>
    private void OnMouseUp()
    {
        if (!m_bIsPointerDown)
        {
            return;
        }
        
        // Cleared before the input checks, so a rejected release cannot be paired with a later
        // one.
        m_bIsPointerDown = false;
        
        // 禁止输入时忽略点击
        if (s_bDisableAllInput)
        {
            return;
        }
        
        // 检查是否为拖拽操作（鼠标移动距离超过阈值）
        float fPointerDistance = Vector3.Distance(Input.mousePosition, m_kPointerDownPosition);
        // Input.mousePosition always has z = 0, so this is the distance in the screen plane in
        // pixels.
        if (fPointerDistance >= DRAG_THRESHOLD)
        {
            return;
        }
        
        float clickInterval = Time.time - m_fLastClickTime;

        if (!s_bInputEnabled)
        {
            // Immediate path: the click fires now and the timing fields are untouched, so a click
            // pending from earlier still fires in Update.
            if (s_onCellClicked != null)
            {
                s_onCellClicked(m_iMapId);
            }
            else
            {
                Debug.LogWarning($"[LC_TerritoryCellCollider] 单击回调未注册，mapId={m_iMapId}");
            }
            return;
        }

        // Example: a previous single click at 5.00 and this release at 5.15 give 0.15 < 0.2, a
        // double tap; a release at 5.25 is another single click, and the first one has already
        // fired.
        if (clickInterval < DOUBLE_CLICK_TIME)
        {
            // 双击事件
            m_fLastClickTime = 0f;
            m_fPendingClickTime = 0f;  // 取消等待中的单击
            
            // 发射射线，获取碰撞点坐标
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // The ray comes from Camera.main, hits any collider at unlimited distance and reports
            // the first hit point, while the map id is still this cell's. A miss raises nothing
            // and logs nothing.
            if (Physics.Raycast(ray, out RaycastHit hit))
            {
                // 使用射线碰撞点作为世界坐标（只包含X、Y、Z）
                Vector3 worldPosition = hit.point;
                
                if (s_onCellDoubleTapped != null)
                {
                    s_onCellDoubleTapped(m_iMapId, worldPosition.x, worldPosition.y, worldPosition.z);
                }
                else
                {
                    Debug.LogWarning($"[LC_TerritoryCellCollider] 双击回调未注册，mapId={m_iMapId}");
                }
            }
        }
        else
        {
            // 单击事件 - 延迟处理，等待双击检测
            m_fLastClickTime = Time.time;  // 记录本次点击时间
            m_fPendingClickTime = Time.time;  // 记录等待处理的时间
            m_iPendingClickMapId = m_iMapId;  // 记录mapId
        }
    }
    
    /// <summary>
    /// 鼠标悬浮进入（使用OnMouseEnter）
    /// </summary>
    private void OnMouseEnter()
    {
        // Hover callbacks ignore both input flags and the UI check, so they fire even while input
        // is disabled.
        if (!m_bIsHovering)
        {
            m_bIsHovering = true;
            
            if (s_onCellHoverEnter != null)
            {
                s_onCellHoverEnter(m_iMapId);
            }
        }
    }
    
    /// <summary>
    /// 鼠标悬浮退出（使用OnMouseExit）
    /// </summary>
    private void OnMouseExit()
    {
        if (m_bIsHovering)
        {
            m_bIsHovering = false;
            
            if (s_onCellHoverExit != null)
            {
                s_onCellHoverExit(m_iMapId);
            }
        }
    }
    
    #endregion
}
