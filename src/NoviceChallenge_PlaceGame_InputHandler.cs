/*
 * Turns mouse input into placement events for a grid-based placing game. Update runs a small state
 * machine: a press records the screen position and what lies under it (a goods root ID, the
 * floating goods plane, or a 1-based grid cell). Moving past a pixel threshold turns the press
 * into a drag. A release without a drag raises a click. While dragging, each frame box-casts from
 * the camera and raises either an above-plane hit or the ray's intersection with the placement
 * plane. Callers can drive the drag state and box size from outside through BeginDrag, CancelDrag
 * and the box-size setters.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 放置玩法输入处理器
/// <para>负责处理点击、拖拽交互，将屏幕坐标转换为网格索引</para>
/// <para>同时支持点击和拖拽两种交互方式</para>
/// </summary>
public class NoviceChallenge_PlaceGame_InputHandler : MonoBehaviour
{
    #region 配置

    /// <summary>
    /// A cell index is floor((coord - origin) / gridSize) + 1, so with an origin of 0 and a size of
    /// 1, x = 2.3 gives index 3.
    /// </summary>
    public float gridSize = 1f;                        // 网格大小（世界单位）
    public float gridPlaneY;                           // 放置平面高度
    public float gridOriginX;                          // 网格原点 X
    public float gridOriginZ;                          // 网格原点 Z

    /// <summary>
    /// A layer bitmask used by both the press raycast and the drag box cast.
    /// </summary>
    public int groundLayerMask;                        // 地面图层遮罩
    /// <summary>
    /// Passed to BoxCastAll as half extents. Its y also raises the height a hit must clear to count
    /// as above the plane.
    /// </summary>
    private Vector3 m_boxCastSize = new Vector3(0.01f, 0.01f, 0.01f); // 操作模型尺寸
    private static readonly Vector3 DefaultBoxCastSize = new Vector3(0.01f, 0.01f, 0.01f); // 默认操作模型尺寸

    #endregion

    #region 事件回调

    /// <summary>拖拽中命中物体回调</summary>
    public System.Action<int, float, float, float> OnGridHit;
    /// <summary>离开网格回调（拖拽离开地面）</summary>
    public System.Action OnGridLeave;
    /// <summary>点击网格回调</summary>
    public System.Action<int, int> OnGridClick;
    /// <summary>拖拽释放回调（用于拾取模式取消）</summary>
    public System.Action OnDragRelease;
    /// <summary>射线落在放置平面上时回调（世界坐标）</summary>
    public System.Action<float, float, float> OnWorldHit;

    #endregion

    #region 内部状态

    private Camera m_camera;
    private bool m_isDragging;
    /// <summary>
    /// Squared pixel distance, so a drag needs more than 5 px. A move of (3,4) gives 25 and no
    /// drag; a move of (4,4) gives 32 and starts one.
    /// </summary>
    private const float DragThresholdSqr = 25f;
    private bool m_isPointerDown;
    private Vector3 m_pointerDownPos;
    private int m_hitRootId;
    private int m_hitGridX;
    private int m_hitGridZ;
    private List<RaycastResult> m_uiRaycastResults = new List<RaycastResult>();
    /// <summary>
    /// Names starting with this prefix carry a building ID, which ParseGoodsRootId extracts.
    /// </summary>
    private const string GoodsRootPrefix = "GoodsRoot_ID";                // 建筑物根物体名称前缀
    private const string FloatingGoodsRootName = "FloatingGoodsRoot";     // 浮动货物平面根物体名称

    /// <summary>模型拖拽开始回调（传入建筑物 ID 或网格位置 x, z）</summary>
    public System.Action<int, int> OnModelDragBegin;
    #endregion

    #region Unity 生命周期

    void Start()
    {
        m_camera = Camera.main;
        m_isDragging = false;
        m_isPointerDown = false;
        // -1 means nothing was hit; -2 (set on press) marks the floating goods plane.
        m_hitRootId = -1;
    }

    /// <summary>
    /// Order matters. A press is recorded before the threshold test, and the drag hit is updated
    /// before release, so the release frame still sends a final hit before OnDragRelease.
    /// </summary>
    void Update()
    {
        // 鼠标按下开始交互
        if (Input.GetMouseButtonDown(0))
        {
            OnPointerDown();
        }

        // 鼠标移动处理
        if (m_isPointerDown && !m_isDragging)
        {
            float distSqr = (Input.mousePosition - m_pointerDownPos).sqrMagnitude;
            if (distSqr > DragThresholdSqr)
            {
                StartDrag();
            }
        }

        // 拖拽中：持续向网格发射射线
        if (m_isDragging)
        {
            UpdateDragHit();
        }

        // 鼠标松开
        if (Input.GetMouseButtonUp(0))
        {
            OnPointerUp();
        }
    }

    #endregion

    #region 指针/拖拽逻辑

    private void OnPointerDown()
    {
        // A press over UI is ignored only when one of the UI hits is a Button with
        // propagateClickEvent off. Other UI under the pointer lets the press reach the scene.
        if (EventSystem.current.IsPointerOverGameObject())
        {
            m_uiRaycastResults.Clear();
            PointerEventData ped = new PointerEventData(EventSystem.current);
            ped.position = Input.mousePosition;
            EventSystem.current.RaycastAll(ped, m_uiRaycastResults);
            for (int i = 0; i < m_uiRaycastResults.Count; i++)
            {
                RaycastResult result = m_uiRaycastResults[i];
                Button btn = result.gameObject.GetComponent<Button>();
                if (btn != null && btn is Button button)
                {
                    if (!button.propagateClickEvent)
                    {
                        return;
                    }
                }
            }
        }

        // Camera.main may be missing at Start, so it is looked up again here. Without a camera the
        // press is not recorded at all.
        if (m_camera == null)
            m_camera = Camera.main;

        if (m_camera == null)
            return;

        // 记录按下位置
        m_pointerDownPos = Input.mousePosition;
        m_isPointerDown = true;

        // 射线检测确定命中的网格
        Ray ray = m_camera.ScreenPointToRay(Input.mousePosition);
        // Limited to 200 units and the ground mask. On a miss all three hit fields become -1, so a
        // later release raises no click.
        if (Physics.Raycast(ray, out RaycastHit hit, 200f, groundLayerMask))
        {
            string objName = hit.collider.gameObject.name;
            if (objName == FloatingGoodsRootName)
            {
                m_hitRootId = -2;
            }
            else
            {
                // Yields -1 for names without a parsable ID. A parsed 0 is also treated as "no
                // building" by the > 0 checks, which then fall back to the grid cell.
                m_hitRootId = ParseGoodsRootId(objName);
            }
            // For example, with an origin of 1.5 and a gridSize of 2, a hit at x = 4.0 gives
            // floor(1.25) + 1 = 2. Points before the origin give 0 or less, which counts as no
            // cell.
            m_hitGridX = Mathf.FloorToInt((hit.point.x - gridOriginX) / gridSize) + 1;
            m_hitGridZ = Mathf.FloorToInt((hit.point.z - gridOriginZ) / gridSize) + 1;
        }
        else
        {
            m_hitRootId = -1;
            m_hitGridX = -1;
            m_hitGridZ = -1;
        }
    }

    private void StartDrag()
    {
        m_isDragging = true;
        m_isPointerDown = false;

        // 拖拽开始时通知按下时命中的浮动货物、建筑物或网格位置
        if (m_hitRootId == -2)
        {
            this.OnModelDragBegin?.Invoke(-1, 0);
        }
        else if (m_hitRootId > 0)
        {
            this.OnModelDragBegin?.Invoke(m_hitRootId, 0);
        }
        else if (m_hitGridX > 0)
        {
            this.OnModelDragBegin?.Invoke(m_hitGridX, m_hitGridZ);
        }

        // Update also calls UpdateDragHit later in the same frame because m_isDragging is now
        // true, so the first drag frame raises its hit twice.
        UpdateDragHit();
    }

    private void UpdateDragHit()
    {
        if (m_camera == null)
            return;

        Ray ray = m_camera.ScreenPointToRay(Input.mousePosition);
        // Sweeps the box along the camera ray and collects every ground-mask collider within 200
        // units, not only the first.
        RaycastHit[] hits = Physics.BoxCastAll(ray.origin, m_boxCastSize, ray.direction, Quaternion.identity, 200f, groundLayerMask);

        // 找到最近的非"FloatingGoodsRoot"的物体
        RaycastHit? bestHit = null;
        float bestDist = float.MaxValue;

        for (int i = 0; i < hits.Length; i++)
        {
            // 跳过 FloatingGoodsRoot（浮动货物平面不响应点击）
            if (hits[i].collider.gameObject.name == FloatingGoodsRootName)
                continue;

            if (hits[i].distance < bestDist)
            {
                bestDist = hits[i].distance;
                bestHit = hits[i];
            }
        }

        // 命中点（沿中心射线）高于放置平面时，按命中点回调
        if (bestHit.HasValue)
        {
            var worldPoint = ray.origin + ray.direction * bestHit.Value.distance;
            // With gridPlaneY = 0 and a box y of 0.01, a point at y = 0.012 passes (0.002 ≥
            // 0.001), while y = 0.0105 fails and falls through to the plane intersection.
            if (worldPoint.y - gridPlaneY - m_boxCastSize.y >= 0.001f)
            {
                // Y is floored to hundredths: 1.237 becomes floor(123.7) × 0.01 = 1.23. The first
                // argument is always -1 here.
                OnGridHit?.Invoke(-1, worldPoint.x, Mathf.FloorToInt(worldPoint.y * 100) * 0.01f, worldPoint.z);
                return;
            }
        }
        // Reached when nothing usable was hit, or when the hit lies on or near the plane.
        RaiseWorldHit(ray);
    }

    private void RaiseWorldHit(Ray ray)
    {
        var direction = ray.direction.y;
        if (Mathf.Abs(direction) > 0.0001f)
        {
            // Solves origin.y + t·dir.y = gridPlaneY. For example, origin.y = 10, dir.y = -0.5 and
            // plane 0 give t = 20. Near-horizontal rays and planes behind the camera (t ≤ 0) raise
            // nothing.
            var scale = (gridPlaneY - ray.origin.y) / direction;
            if (scale > 0f)
            {
                var worldPoint = ray.origin + ray.direction * scale;
                this.OnWorldHit?.Invoke(worldPoint.x, worldPoint.y, worldPoint.z);
            }
        }
    }

    private void OnPointerUp()
    {
        // Still pressed means no drag started, so this is a click. It reports a building as (id,
        // 0) or else the cell. The floating plane (-2) and misses raise nothing.
        if (m_isPointerDown)
        {
            // 单击：如果命中的是地面，触发点击回调（用于取消拾取）
            m_isPointerDown = false;
            if (m_hitRootId > 0)
            {
                OnGridClick?.Invoke(m_hitRootId, 0);
            }
            else if (m_hitGridX > 0)
            {
                OnGridClick?.Invoke(m_hitGridX, m_hitGridZ);
            }
        }

        if (m_isDragging)
        {
            m_isDragging = false;
            OnDragRelease?.Invoke();
        }
    }

    #endregion

    #region 拖拽模式切换


    public void BeginDrag()
    {
        // Enters drag mode without raising OnModelDragBegin. Drag hits start on the next Update,
        // and the next mouse-up raises OnDragRelease.
        m_isDragging = true;
        m_isPointerDown = false;
    }

    /// <summary>
    /// 设置BoxCast检测尺寸（用于拖拽模型时动态调整检测体积）
    /// </summary>
    /// <param name="x">检测框宽度</param>
    /// <param name="y">检测框高度</param>
    /// <param name="z">检测框深度</param>
    public void SetBoxCastSize(float x, float y, float z)
    {
        // Values are half extents, so (0.5, 0.5, 0.5) sweeps a 1-unit cube.
        m_boxCastSize = new Vector3(x, y, z);
    }

    /// <summary>
    /// 重置BoxCast检测尺寸为默认值（0.01f x 0.01f x 0.01f）
    /// </summary>
    public void ResetBoxCastSize()
    {
        m_boxCastSize = DefaultBoxCastSize;
    }

    /// <summary>从物体名称中解析建筑物根物体 ID</summary>
    /// <param name="name">物体名称（如 "GoodsRoot_ID25193_233_313_0"）</param>
    /// <returns>建筑物 ID，解析失败返回 -1</returns>
    private int ParseGoodsRootId(string name)
    {
        if (!name.StartsWith(GoodsRootPrefix))
        {
            return -1;
        }

        // For "GoodsRoot_ID25193_233_313_0" the prefix has 12 characters and the next '_' is at
        // index 17, so the length is 5 and the text parsed is "25193". With no further '_' the
        // rest of the name is used, and an empty remainder returns -1.
        int num = name.IndexOf('_', GoodsRootPrefix.Length);
        int length = ((num > 0) ? num : name.Length) - GoodsRootPrefix.Length;
        if (length <= 0)
        {
            return -1;
        }

        if (int.TryParse(name.Substring(GoodsRootPrefix.Length, length), out var result))
        {
            return result;
        }

        return -1;
    }

    public void CancelDrag()
    {
        // Clears both states without raising OnDragRelease or a click.
        m_isDragging = false;
        m_isPointerDown = false;
    }

    #endregion
}
