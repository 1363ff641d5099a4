/*
 * Renders 3D models into one shared render texture and shows them through RawImage nodes on UI
 * canvases, keeping each model placed under its UI node. Lua registers model, node and canvas
 * links through AddUIModelMapping and RemoveUIModelMapping, which fill the canvas-to-models,
 * node-to-models and model-to-node dictionaries that the rest of the class reads.
 * RenderModelCommands sorts active canvases by sortingOrder and then distance, gives each UI node
 * a stencil layer, swaps model materials for per-model copies carrying that layer, and fills
 * static matrix and layer buffers that a render pass reads through the static getters. Update
 * switches the model camera between per-canvas saved camera snapshots and enables it only while
 * models are registered. It also rebuilds the texture when the screen is resized and runs the
 * eased camera and rotation transitions and the mouse-wheel zoom.
 */
using HappyEngine;
using HappyEngine.Base;
using HLQS;
using HLQS.Render;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using XLua;

/// <summary>
/// A single instance owns the model camera, its render texture and all mapping state. The
/// Lua-assigned delegate fields may be null: most call sites use ?. or a null check, but the
/// zoom-limit delegates are called directly in Update and must be set before wheel input arrives
/// while the camera is enabled.
/// </summary>
[LuaCallCSharp]
[LuaWhiteList]
public class UIModelRenderManager : SingletonMonoBehaviour<UIModelRenderManager>
{
    /// <summary>
    /// 用于渲染模型到UI的相机，渲染的模型放到RT上，然后将RT设置给rawImage显示到UI上
    /// </summary>
    [LuaExportWhiteList]
    public Camera                       m_kUICamera;
    
    /// <summary>
    /// 单独渲染模型的相机，渲染到RT上
    /// </summary>
    [LuaExportWhiteList]
    public Camera                       m_kModelCamera;
    /// <summary>
    /// 模型相机初始化时记录的矩阵
    /// </summary>
    private Matrix4x4                   m_kModelToScreenMatrix, m_kScreenToModelMatrix;
    /// <summary>
    /// Captured once in Start from the model camera's projection matrix, so it does not follow
    /// later FOV changes unless a caller assigns it.
    /// </summary>
    public Matrix4x4                    ScreenToModelMatrix
    {
        get { return m_kScreenToModelMatrix; }
        set { m_kScreenToModelMatrix = value; }
    }
    /// <summary>
    /// Set in Start to the inverse of projection times view, so it maps clip-space points back to
    /// world space for the camera pose at that moment, not the current one.
    /// </summary>
    public Matrix4x4                    ModelToScreenMatrix
    {
        get { return m_kModelToScreenMatrix; }
        set { m_kModelToScreenMatrix = value; }
    }
    
    /// <summary>
    /// Lets Lua read a TransformLuaExporter for a transform; invoked from
    /// DeserializationTransformLuaExporter after both arguments pass a null check.
    /// </summary>
    [CSharpCallLua]
    public delegate void                DeserializationTransformLuaExporterDelegate(Transform transform, TransformLuaExporter transformLuaExporter);
    
    #region Lua层委托：获取canvasKey和配置参数信息
    [CSharpCallLua]
    public delegate string              GetTransformKeyDelegate(Transform transform, int exportRangeType, int customId);
    /// <summary>
    /// Returns an integer limit in camera-local units; Update compares the accumulated wheel
    /// offset's z against it.
    /// </summary>
    [CSharpCallLua]
    public delegate int                 GetCameraMaxOffset();

    [LuaExportWhiteList]
    public GetTransformKeyDelegate      GetTransformKey;
    /// <summary>
    /// Upper bound for forward wheel zoom: a positive scroll step is applied only while the step
    /// plus the accumulated z offset stays at or below this value.
    /// </summary>
    [LuaExportWhiteList]
    public GetCameraMaxOffset           GetCameraMaxNearOffset; 
    /// <summary>
    /// Lower bound for backward wheel zoom, used negated: a negative step is applied only while
    /// step plus accumulated z stays at or above minus this value.
    /// </summary>
    [LuaExportWhiteList]
    public GetCameraMaxOffset           GetCameraMaxFarOffset;
    /// <summary>
    /// Invoked only through DeserializationTransformLuaExporter, which skips the call when the
    /// delegate is null.
    /// </summary>
    [LuaExportWhiteList]
    public DeserializationTransformLuaExporterDelegate LuaDeserializationTransformLuaExporter;  // 反序列化TransformLuaExporter获取相关信息
    #endregion
   
    //模型渲染摄像机的初始矩阵
    public Vector3                      m_kModelCameraLocalPosition;
    /// <summary>
    /// These fields and the local position above are overwritten in Start from the camera's
    /// configured transform and FOV. They form the default camera snapshot and the temporary pose
    /// used when UI nodes are projected to model positions.
    /// </summary>
    public Vector3                      m_kModelCameraPostion;
    public Quaternion                   m_kModelCameraLocalRotation;
    public float                        m_kModelCameraLocalFOV;
    //放置模型的节点，所有模型都放到该节点下
    public Transform                    m_kCreateModelNode;
    //模型渲染RenderTexture
    public RenderTexture                m_kModelRT;
    
    // UI遮挡材质
    private Material                    m_kOutlineMat;
    /// <summary>
    /// Set to true as soon as the load request is issued in the event handler, before the
    /// asynchronous load has finished.
    /// </summary>
    private bool                        m_bMaterialLoaded = false;
    
    /// <summary>
    /// Request id returned by LoadUObjectAsync for the block material.
    /// </summary>
    private long                        m_loadRequestId;

    // 模型当前分配到的渲染层级
    private Dictionary<Transform, int> m_kGlobalUIModelLayerStartIndex = new Dictionary<Transform, int>();
    /// <summary>
    /// Filled by SuppressUIModelRendering with each model's activeSelf before hiding it;
    /// RestoreUIModelRendering replays and clears it.
    /// </summary>
    private Dictionary<Transform, bool> m_kModelActiveStates = new Dictionary<Transform, bool>();
    
    // 相机控制相关变量
    public  Transform cameraLookAt;      // 相机注视点
    /// <summary>
    /// Incremented once per AddCanvasModelMapping call and decremented only when a removal from a
    /// canvas list succeeds. HasModel reads it to decide whether the model camera runs. Adding the
    /// same model twice counts it twice.
    /// </summary>
    private int m_nModelCount;            // 模型计数，用于决定相机是否需要启用
    /// <summary>
    /// Overwritten each frame from Input.mouseScrollDelta.y when the zoom branch of Update runs.
    /// </summary>
    private float m_fMouseWheel;             // 滚轮输入
    // 渲染数据缓冲（供渲染Pass读取）
    private static Matrix4x4[] s_modelMatrixBuffer = new Matrix4x4[16];
    /// <summary>
    /// Grown together with the matrix buffer by EnsureBufferCapacity, so an index that is valid in
    /// one buffer is valid in the other.
    /// </summary>
    private static int[] s_sortingLayerBuffer = new int[16];
    /// <summary>
    /// Only the first s_globalModelRenderCount entries of the two buffers belong to the latest
    /// RenderModelCommands call; entries past it can hold values from an earlier frame.
    /// </summary>
    private static int s_globalModelRenderCount = 0;
    
    /// <summary>
    /// Number of quads written by the most recent RenderModelCommands, or zero when it bailed out
    /// early.
    /// </summary>
    public static int GetGlobalModelRenderCount() => s_globalModelRenderCount;
    /// <summary>
    /// No bounds check: callers must pass an index below GetGlobalModelRenderCount().
    /// </summary>
    public static Matrix4x4 GetModelMatrix(int sortedIndex) => s_modelMatrixBuffer[sortedIndex];
    /// <summary>
    /// The value is the stencil layer for that quad: 1 and up for layered nodes, 255 for
    /// forced-layer models.
    /// </summary>
    public static int GetModelSortingLayer(int sortedIndex) => s_sortingLayerBuffer[sortedIndex];

    /// <summary>
    /// Created and marked dynamic in Start.
    /// </summary>
    private Mesh                        m_kMesh;
    /// <summary>
    /// Fetched from the quality system each time the model texture is acquired or returned.
    /// </summary>
    private QS_RenderLevel_RT           m_kQSRenderTexture;
    
    // 当前解析到的容器Canvas
    private Canvas                                          m_kActiveContainerCanvas;
    
    // 模型节点延迟变换
    private bool                                            m_bModelNodeChanging;
    /// <summary>
    /// Fields for the eased local-rotation transition of a single model node, advanced in
    /// UpdateModelNodeChange.
    /// </summary>
    private float                                           m_fModelNodeChangeElapsed;
    private float                                           m_fModelNodeChangeDuration;
    private Quaternion                                      m_kModelNodeChangeToRot;
    private Quaternion                                      m_kModelNodeChangeFromRot;
    private Vector4                                         m_kModelNodeChangeCurve;
    /// <summary>
    /// Only one node is animated at a time: a new SetModelNodeChange call replaces this target and
    /// restarts the transition.
    /// </summary>
    private Transform                                       m_kModelNodeToController;
    
    // 模型相机延迟变换
    private bool                                            m_bModelCameraChanging;
    /// <summary>
    /// Fields for the eased model-camera move started by SetModelCameraChange and advanced by
    /// UpdateModelCameraChange, all in camera-local space.
    /// </summary>
    private float                                           m_fCameraChangeElapsed;
    private float                                           m_fCameraChangeDuration;
    private Vector3                                         m_fModelCameraChangeFromPos;
    private Quaternion                                      m_fModelCameraChangeFromRot;
    private Vector3                                         m_fModelCameraChangeToPos;
    private Quaternion                                      m_fModelCameraChangeToRot;
    private Vector4                                         m_kModelCameraChangeCurve;
    
    // 临时切换到配置相机前记录的实际相机状态
    private Vector3                                         m_kModelCameraSavedPosition;
    /// <summary>
    /// Single-slot save area used between UpdateGlobalUIModelDepthOffset and
    /// RestoreGlobalUIModelDepth, so those calls cannot be nested.
    /// </summary>
    private Quaternion                                      m_kModelCameraRotation;
    private float                                           m_kModelCameraFOV;
    
    /// <summary>
    /// Hash from GetModelCanvasState of the last canvas order UpdateModelGlobalOffset acted on; it
    /// starts at zero and skips work while the hash is unchanged.
    /// </summary>
    private int                                             m_iCachedCameraState;
    
    /// <summary>
    /// The look-at point sets the direction of wheel zoom in Update; when it is null the camera
    /// moves along Vector3.forward.
    /// </summary>
    [LuaExportWhiteList]
    public  void                                            SetCameraLookAt(Transform kLookAt)
        => cameraLookAt = kLookAt;
    
    /// <summary>
    /// Creates the list on first use, and also when a null list is stored for the node, so callers
    /// can always add to the result.
    /// </summary>
    private List<Transform>                                 GetTransformsForNode(RectTransform kUINode)
    {
        List<Transform> list;
        if (!m_kRectTransformToModelList.TryGetValue(kUINode, out list) || list == null)
        {
            list = new List<Transform>();
            m_kRectTransformToModelList[kUINode] = list;
        }
        return list;
    }
     
    /// <summary>
    /// 添加UI节点和模型Transform的映射
    /// </summary>
    /// <param name="kUINode">UI节点（RectTransform）</param>
    /// <param name="kCanvas">模型所属Canvas</param>
    /// <param name="kTransform">模型Transform</param>
    [LuaExportWhiteList]
    public  void                                            AddUIModelMapping(RectTransform kUINode, Canvas kCanvas, Transform kTransform)
    {
        // All three arguments are required; a null one makes the call a silent no-op.
        if (kUINode == null || kCanvas == null || kTransform == null) 
            return;
    
        var list = GetTransformsForNode(kUINode);
        
        // Checked before the add, so the visibility component is attached only when the node
        // receives its first model. Duplicate models are not filtered and can appear in the list
        // more than once.
        bool wasEmpty = list.Count == 0;
        list.Add(kTransform);
    
        // The reverse map holds one node per model; mapping the same model to a second node
        // replaces this entry.
        m_kModelToNodeMap[kTransform] = kUINode;
        
        // 添加节点可见性控制组件
        if (wasEmpty)
        {
            kUINode.gameObject.AddComponent<UIModelVisibleCtrl>();
        }

        // The canvas mapping runs first because it calls EnsureCameraRT, and
        // RefreshUINodeToModelNode reads the texture size for the UV rect. The snapshot refresh
        // comes last because a new canvas may now be the top container.
        AddCanvasModelMapping(kTransform, kCanvas);
        RefreshUINodeToModelNode(kUINode);
        RefreshSnapshotTargetForCurrentContainer();
    }
    
    /// <summary>
    /// 移除UI节点和模型Transform的映射关系
    /// </summary>
    /// <param name="kTransform">模型Transform</param>
    /// <param name="kCanvas">模型所属Canvas</param>
    [LuaExportWhiteList]
    public  void                                            RemoveUIModelMapping(Transform kTransform, Canvas kCanvas)
    {
        // Both arguments are required; a null one leaves every map untouched.
        if (kTransform == null || kCanvas == null) 
            return;
        
        // The layer entry is dropped and the original materials are put back before any mapping is
        // removed, so a model that stays alive renders with its own materials again.
        m_kGlobalUIModelLayerStartIndex.Remove(kTransform);
        RestoreModelMaterials(kTransform);
        
        if (m_modelsByCanvas.ContainsKey(kCanvas))
        {
            // Counts and node maps change only when the model was actually in this canvas's list;
            // a model not found under this canvas keeps its node mapping.
            if (m_modelsByCanvas[kCanvas].Remove(kTransform))
            {
                m_nModelCount--;
                if (m_kModelToNodeMap.TryGetValue(kTransform, out RectTransform kUINode) && kUINode != null)
                {
                    if (m_kRectTransformToModelList.TryGetValue(kUINode, out var list) && list != null)
                    {
                        list.Remove(kTransform);
                        if (list.Count == 0)
                        {
                            // The last model leaving a node removes the visibility component and
                            // the node's list, mirroring the attach in AddUIModelMapping.
                            kUINode.gameObject.RemoveComponent<UIModelVisibleCtrl>();
                            m_kRectTransformToModelList.Remove(kUINode);
                        }
                    }
                    m_kModelToNodeMap.Remove(kTransform);
                    m_kModelForceRefreshNode.Remove(kTransform);
                }
            }
            
            // An empty canvas is dropped from the model map and from the registered containers.
            // Its saved camera snapshot, if any, stays in m_cameraTargetBoundsMap.
            if (m_modelsByCanvas[kCanvas].Count == 0)
            {
                m_modelsByCanvas.Remove(kCanvas);
                UnregisterContainerCanvas(kCanvas);
            }
        }
    }
    
    [LuaExportWhiteList]
    public  void                                            RemoveCanvas(Canvas canvas)
    {
        // Acts only when the canvas is the current camera container. Clearing the active canvas
        // first means the refresh below skips saving the current pose, so the removed canvas does
        // not get a snapshot written back.
        if (m_kActiveContainerCanvas == canvas)
        {
            m_kActiveContainerCanvas = null;
            m_cameraTargetBoundsMap.Remove(canvas);
            RefreshSnapshotTargetForCurrentContainer();
        }
    }

    [LuaExportWhiteList]
    public void RegisterContainerCanvas(Canvas kCanvas)
    {
        if (kCanvas == null)
            return;
        // Registered canvases get one stencil layer per child RawImage in SortModelsByContainer
        // instead of one layer per canvas; the HashSet ignores repeat registrations.
        m_kRegisteredContainerCanvases.Add(kCanvas);
    }

    [LuaExportWhiteList]
    public void UnregisterContainerCanvas(Canvas kCanvas)
    {
        if (kCanvas == null)
            return;

        m_kRegisteredContainerCanvases.Remove(kCanvas);
    }
    
    /// <summary>
    /// Marks a model as forced-layer with the node whose rect bounds its quad; a null node removes
    /// the mark. Forced models get stencil compare Always with value 0 and are written with layer
    /// 255 after all layered quads in RenderModelCommands.
    /// </summary>
    [LuaExportWhiteList]
    public void RegisterModelByNode(Transform kTransform, RectTransform kNode)
    {
        if (kTransform == null)
            return;

        if (kNode == null)
        {
            m_kModelForceRefreshNode.Remove(kTransform);
            return;
        }

        m_kModelForceRefreshNode[kTransform] = kNode;
    }
    /// <summary>
    /// Linear search over all canvases; returns the first canvas in dictionary order whose list
    /// contains the model, or null.
    /// </summary>
    [LuaExportWhiteList]
    public Canvas GetCanvasByModel(Transform kTransform)
    {
        if (kTransform == null)
            return null;
        foreach (var kvp in m_modelsByCanvas)
        {   
            Canvas kCanvas = kvp.Key;
            List<Transform> models = kvp.Value;
            if (models.Contains(kTransform))
            {
                return kCanvas;
            }
        }
        return null;
    }
    
    /// <summary>
    /// 将UI节点的位置同步到其下挂的模型，并设置RawImage显示模型RT
    /// </summary>
    [LuaExportWhiteList]
    public  void                                            RefreshUINodeToModelNode(RectTransform kUINode)
    {
        // The node must have mapped models, both cameras and a RawImage, otherwise nothing
        // changes. The RawImage is pointed at the shared texture with a uvRect covering the node's
        // screen bounds, and every model under the node is moved to the node's centre.
        if (kUINode == null)
        {
            return;
        }

        if (!m_kRectTransformToModelList.TryGetValue(kUINode, out var modelList) || 
            modelList == null || 
            modelList.Count == 0)
        {
            return;
        }

        if (m_kUICamera == null || m_kModelCamera == null)
        {
            return;
        }

        // A node without a RawImage cannot show the texture, so the error is logged and the models
        // are not moved.
        var rawImage = kUINode.GetComponent<RawImage>();
        if (rawImage == null)
        {
            Debug.LogError($"RefreshUINodeToModelNode: RawImage missing on {kUINode.name}");
            return;
        }

        // Falls back to the screen size when no texture exists; EnsureCameraRT creates the texture
        // at screen size, so both cases give the same divisor.
        int kModelRTW = (m_kModelRT != null) ? m_kModelRT.width  : Screen.width;
        int kModelRTH = (m_kModelRT != null) ? m_kModelRT.height : Screen.height;
        if (kModelRTW <= 0 || kModelRTH <= 0)
        {
            return;
        }
        
        //确定 UVRect
        Vector2[] arrScreenPos = m_kScreenPosArray;
        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right; the min/max pass
        // below takes the screen bounding box, so a rotated node still yields an axis-aligned
        // rect.
        kUINode.GetWorldCorners(m_kWorldCornerArray);
        for (int i = 0; i < 4; ++i)
        {
            arrScreenPos[i] = m_kUICamera.WorldToScreenPoint(m_kWorldCornerArray[i]);
        }

        float minXScreen = arrScreenPos[0].x,
              maxXScreen = arrScreenPos[0].x;
        float minYScreen = arrScreenPos[0].y,
              maxYScreen = arrScreenPos[0].y;
        for (int i = 1; i < 4; ++i)
        {
            float fScreenPosX = arrScreenPos[i].x,
                  fScreenPosY = arrScreenPos[i].y;
            if(fScreenPosX < minXScreen )  minXScreen = fScreenPosX;
            if(fScreenPosX > maxXScreen ) maxXScreen = fScreenPosX;
            if(fScreenPosY < minYScreen )  minYScreen = fScreenPosY;
            if(fScreenPosY > maxYScreen ) maxYScreen = fScreenPosY;
        }

        // Example: texture 1920x1080 and node bounds x 480..960, y 270..540 give uvRect (0.25,
        // 0.25, 0.25, 0.25), so the RawImage samples the part of the texture behind the node.
        m_kRawImageUVRect.x = minXScreen / kModelRTW;
        m_kRawImageUVRect.y = minYScreen / kModelRTH;
        m_kRawImageUVRect.width = (maxXScreen - minXScreen) / kModelRTW;
        m_kRawImageUVRect.height = (maxYScreen - minYScreen) / kModelRTH;

        rawImage.uvRect = m_kRawImageUVRect;
        rawImage.texture = m_kModelRT;
        
        // 使用缓存的屏幕位置，避免重复计算UI Camera坐标
        m_kModelPosVec.x = (minXScreen + maxXScreen) * 0.5f;    
        m_kModelPosVec.y = (minYScreen + maxYScreen) * 0.5f;    
        // For ScreenToWorldPoint, z is the distance from the camera in world units, so every model
        // is placed at the default depth in front of the model camera.
        m_kModelPosVec.z = m_kModelDefaultDepth;

        // The camera is moved to its configured pose for this one projection, so placement ignores
        // wheel zoom and running transitions. It is put back at once, otherwise the camera would
        // jump to the default pose.
        UpdateGlobalUIModelDepthOffset(); 
        
        Vector3 kModelWorldPos     = m_kModelCamera.ScreenToWorldPoint(m_kModelPosVec);
        //恢复相机
        RestoreGlobalUIModelDepth();

        // All models under one node get the same world position; Lua is then told with false that
        // this refresh does not require a transform refresh.
        foreach (var kTransform in modelList)
        {
            if (kTransform == null)
                continue;
            kTransform.position = kModelWorldPos;
            LuaRefreshUIModel?.Invoke(kTransform, false);
        }
    }

    /// <summary>
    /// Toggles activeSelf on every model mapped to the node; null entries are skipped and unmapped
    /// nodes are ignored.
    /// </summary>
    public void                                             SetUIModelToUINodeVisible(RectTransform kUINode, bool bVisible)
    {
        if (kUINode == null)
            return;

        if (m_kRectTransformToModelList.TryGetValue(kUINode, out var kTransformList) && kTransformList != null)
        {
            foreach (var kTransform in kTransformList)
            {
                if (kTransform != null)
                    kTransform.gameObject.SetActive(bVisible);
            }
        }
    }
    /// <summary>
    /// Passes a zero curve, which CalculateBezierValue replaces with its default ease.
    /// </summary>
    [LuaExportWhiteList]
    public void                                             SetModelNodeChange(Transform kModelNode, Vector3 kPosition, Vector3 kScale, Quaternion kRotate, float fDuration = 0.0f)
    {
        SetModelNodeChange(kModelNode, kPosition, kScale, kRotate, fDuration, Vector4.zero);
    }

    [LuaExportWhiteList]
    public void                                             SetModelNodeChange(Transform kModelNode, Vector3 kPosition, Vector3 kScale, Quaternion kRotate, float fDuration, Vector4 kCurve)
    {
        if (kModelNode == null)
        {
            Debug.LogError("SetModelNodeChange: kModelNode is null");
            return;
        }
        // A zero or negative duration applies everything at once and stops any running rotation
        // transition, even one on a different node.
        if (fDuration <= 0f)
        {
            // 瞬移应用
            kModelNode.transform.position = kPosition;
            kModelNode.transform.localScale = kScale;
            kModelNode.transform.localRotation = kRotate;
            m_bModelNodeChanging = false;
            return;
        }

        // Position and scale always jump immediately; only the local rotation is eased.
        kModelNode.transform.position = kPosition;
        kModelNode.transform.localScale = kScale;
        
        m_fModelNodeChangeElapsed = 0f;
        m_fModelNodeChangeDuration = fDuration;
        // Starting from the current rotation lets a call made mid-transition continue smoothly
        // from where the node is.
        m_kModelNodeChangeFromRot = kModelNode.transform.localRotation;
        m_kModelNodeChangeToRot = kRotate;
        m_kModelNodeChangeCurve = kCurve;
        
        m_kModelNodeToController = kModelNode;
        m_bModelNodeChanging = true;
    }
    
    /// <summary>
    /// 更新模型旋转过渡（若正在变换）
    /// </summary>
    private void                                            UpdateModelNodeChange()
    {
        if (m_bModelNodeChanging && m_kModelNodeToController != null)
        {
            m_fModelNodeChangeElapsed += UnityEngine.Time.deltaTime;
            // Duration is positive here because SetModelNodeChange returns early for zero or less,
            // so the division is defined.
            float t = Mathf.Clamp01(m_fModelNodeChangeElapsed / m_fModelNodeChangeDuration);
            float easedT = CalculateBezierValue(t, m_kModelNodeChangeCurve);
            m_kModelNodeToController.localRotation = Quaternion.Slerp(m_kModelNodeChangeFromRot, m_kModelNodeChangeToRot, easedT);
            // The last frame snaps to the exact target so the ease cannot stop slightly short.
            if (t >= 1f)
            {
                m_kModelNodeToController.localRotation = m_kModelNodeChangeToRot;
                m_bModelNodeChanging = false;
            }
        }
    }
    /// <summary>
    /// 设置ModelRT观察相机延迟变换
    /// </summary>
    /// <param name="kPosition">目标位置</param>
    /// <param name="kRotation">目标旋转</param>
    /// <param name="fDuration">变换持续时间（秒），0表示立即应用</param>
    /// <param name="fFOV">目标FOV，大于0时生效</param>
    /// <param name="kCurve">贝塞尔缓动曲线</param>
    [LuaExportWhiteList]
    public  void                                            SetModelCameraChange(Vector3 kPosition,  Quaternion kRotation,  float fDuration, float fFOV, Vector4 kCurve)
    {
        // The container refresh runs first so a pending switch saves the old pose to the previous
        // canvas before the new target is recorded. Resetting the depth offset makes later zoom
        // limits count from the new pose.
        RefreshSnapshotTargetForCurrentContainer();
        SetDepthOffsetCameraOffset();
        // m_kModelCamera is used without a null check from here on, so the camera must be assigned
        // before this is called.
        if (fDuration <= 0f)
        {
            // 直接设置位置和旋转
            m_kModelCamera.transform.localPosition = kPosition;
            m_kModelCamera.transform.localRotation = kRotation;
            m_bModelCameraChanging = false;
        }
        else
        {
            // 开始延迟变换
            m_fCameraChangeElapsed = 0f;
            m_fCameraChangeDuration = fDuration;
            // The transition starts from the camera's current local pose, so interrupting a
            // running move continues from wherever the camera is.
            m_fModelCameraChangeFromPos = m_kModelCamera.transform.localPosition;
            m_fModelCameraChangeFromRot = m_kModelCamera.transform.localRotation;
            m_kModelCameraChangeCurve = kCurve;
            m_fModelCameraChangeToPos = kPosition;
            m_fModelCameraChangeToRot = kRotation;
            m_bModelCameraChanging = true;
        }
        
        // 更新FOV设置(如果提供了FOV且大于0)
        if (fFOV > 0f)
        {
            // FOV is applied immediately and is not part of the eased transition.
            m_kModelCamera.fieldOfView = fFOV;
        }

        // Stores the destination pose, not the mid-transition pose, as the top canvas's snapshot,
        // so returning to that canvas later shows where the camera was heading.
        SyncContainerSnapshotTarget(
            kPosition,
            kRotation,
            fFOV);
    }

    /// <summary>
    /// Resets the wheel-zoom accumulator to zero, so the near and far limits checked in Update
    /// count from the camera's current pose.
    /// </summary>
    private void                                            SetDepthOffsetCameraOffset()
    {
        m_kModelCamera.transform.localPosition = new Vector3(
            m_kModelCamera.transform.localPosition.x, 
            m_kModelCamera.transform.localPosition.y, 
            m_kModelCamera.transform.localPosition.z);
        m_kModelDepthOffset = Vector3.zero;
    }

    /// <summary>
    /// 恢复配置对象中，Camera配置初始位置摄像机
    /// </summary>
    /// <param name="fDuration"></param>
    [LuaExportWhiteList]
    public void                                             RestoreCameraChange(float fDuration = 0.0f) 
    {
        // Moves back to the pose captured in Start, then stores that default as the top canvas's
        // snapshot.
        SetModelCameraChange(m_kModelCameraLocalPosition, m_kModelCameraLocalRotation, fDuration, m_kModelCameraLocalFOV, Vector4.zero);
        RefreshActiveCameraSnapshotTarget();   
    }

    /// <summary>
    /// Built from the values captured in Start, so it is zeroed if read before Start has run.
    /// </summary>
    private CameraSnapshot                                  CaptureDefaultCameraSnapshot()
    {
        return new CameraSnapshot
        {
            localPosition = m_kModelCameraLocalPosition,
            localRotation = m_kModelCameraLocalRotation,
            fieldOfView = m_kModelCameraLocalFOV
        };
    }

    private CameraSnapshot                                  CaptureCurrentCameraSnapshot()
    {
        return new CameraSnapshot
        {
            localPosition = m_kModelCamera.transform.localPosition,
            localRotation = m_kModelCamera.transform.localRotation,
            fieldOfView = m_kModelCamera.fieldOfView
        };
    }

    /// <summary>
    /// Applies instantly: any running camera transition is cancelled and the zoom accumulator is
    /// cleared first, so neither overwrites the snapshot on later frames.
    /// </summary>
    private void                                            ApplyCameraSnapshot(CameraSnapshot kSnapshot)
    {
        SetDepthOffsetCameraOffset();
        m_bModelCameraChanging = false;
        m_kModelCamera.transform.localPosition = kSnapshot.localPosition;
        m_kModelCamera.transform.localRotation = kSnapshot.localRotation;
        m_kModelCamera.fieldOfView = kSnapshot.fieldOfView;
    }

    /// <summary>
    /// 仅维护容器相机配置，不在这里直接写入 ModelCamera。
    /// </summary>
    private void                                           SyncContainerSnapshotTarget(
      Vector3          kLocalPosition,
      Quaternion       kLocalRotation,
      float            fFOV)
    {
        // With no active model canvas nothing is recorded.
        Canvas kTargetCanvas = GetTopCanvasForCamera();
        if (kTargetCanvas == null)
        {
            return;
        }

        // Marking the canvas active here stops RefreshSnapshotTargetForCurrentContainer from
        // treating it as a container switch and overwriting the camera.
        m_kActiveContainerCanvas = kTargetCanvas;
        CameraSnapshot kSnapshot = new CameraSnapshot
        {
            localPosition = kLocalPosition,
            localRotation = kLocalRotation,
            fieldOfView = fFOV > 0f ? fFOV : m_kModelCamera.fieldOfView
        };
        // A FOV of zero or less falls back to the camera's current FOV.
        m_cameraTargetBoundsMap[kTargetCanvas] = kSnapshot;
    }

    /// <summary>
    /// 将当前顶层容器的相机配置重置为默认配置。
    /// </summary>
    private void                                           RefreshActiveCameraSnapshotTarget()
    {
        Canvas kTargetCanvas = GetTopCanvasForCamera();
        if (kTargetCanvas == null)
            return;

        m_kActiveContainerCanvas = kTargetCanvas;
        m_cameraTargetBoundsMap[kTargetCanvas] = CaptureDefaultCameraSnapshot();
    }

    /// <summary>
    /// 获取渲染层级最高的容器Canvas
    /// </summary>
    private Canvas                                         GetTopCanvasForCamera()
    {
        // Has the side effect of rebuilding m_kRenderLayerOrder; returns the highest-priority
        // active canvas that has models, or null.
        SortRenderLayerOrder();
        if (m_kRenderLayerOrder.Count == 0)
            return null;
        return m_kRenderLayerOrder[0];
    }

    /// <summary>
    /// 根据当前激活的容器，把相机切换到对应容器配置。
    /// </summary>
    private void                                           RefreshSnapshotTargetForCurrentContainer()
    {
        // Called every frame from Update and after mapping changes. Nothing happens while the top
        // canvas stays the same. Example: panel A has a custom pose and panel B opens with a
        // higher sortingOrder; A's current pose is saved and B gets its saved or default pose.
        // When B's canvas becomes inactive, A's saved pose is applied again.
        if (m_kModelCamera == null)
            return;

        Canvas kTargetCanvas = GetTopCanvasForCamera();

        if (m_kActiveContainerCanvas == kTargetCanvas)
            return;

        if (m_kActiveContainerCanvas != null)
        {
            // Saving the live pose captures wheel zoom and unfinished transitions, so the old
            // container resumes exactly as it was left.
            m_cameraTargetBoundsMap[m_kActiveContainerCanvas] = CaptureCurrentCameraSnapshot();
        }

        m_kActiveContainerCanvas = kTargetCanvas;

        if (kTargetCanvas == null)
        {
            // With no active model canvas the camera falls back to the configured default.
            ApplyCameraSnapshot(CaptureDefaultCameraSnapshot());
            return;
        }

        if (m_cameraTargetBoundsMap.TryGetValue(kTargetCanvas, out CameraSnapshot kSnapshot))
        {
            ApplyCameraSnapshot(kSnapshot);
            return;
        }

        // The first visit to a canvas creates and stores a default snapshot, so later switches
        // back find an entry.
        CameraSnapshot kDefaultSnapshot = CaptureDefaultCameraSnapshot();
        m_cameraTargetBoundsMap[kTargetCanvas] = kDefaultSnapshot;
        ApplyCameraSnapshot(kDefaultSnapshot);
    }
    /// <summary>
    /// 记录相机当前状态，并临时切换到配置阶段的相机变换
    /// </summary>
    private void                                           UpdateGlobalUIModelDepthOffset()
    {
        // Must be paired with RestoreGlobalUIModelDepth after the projection; the saved pose sits
        // in one set of fields, so a second call before restoring would lose it.
        m_kModelCameraSavedPosition = m_kModelCamera.transform.localPosition;
        m_kModelCameraRotation = m_kModelCamera.transform.localRotation;
        m_kModelCameraFOV = m_kModelCamera.fieldOfView;
        
        // 使用配置阶段的相机变换来计算
        m_kModelCamera.transform.localPosition = m_kModelCameraLocalPosition;
        m_kModelCamera.transform.localRotation = m_kModelCameraLocalRotation;
        m_kModelCamera.fieldOfView = m_kModelCameraLocalFOV;
    }

    /// <summary>
    /// 恢复之前记录的相机实际状态。
    /// </summary>
    private void                                           RestoreGlobalUIModelDepth()
    {
        m_kModelCamera.transform.localPosition = m_kModelCameraSavedPosition;  
        m_kModelCamera.transform.localRotation = m_kModelCameraRotation;
        m_kModelCamera.fieldOfView = m_kModelCameraFOV;
    }
    
    // Lua层定义
    public delegate void RefreshUIModelDelegate(Transform transform, bool bRefreshModelTransform);
    /// <summary>
    /// Invoked with false from RefreshUINodeToModelNode after each model is moved, and with true
    /// from UpdateModelGlobalOffset before each model is re-placed.
    /// </summary>
    [LuaExportWhiteList]
    public RefreshUIModelDelegate LuaRefreshUIModel;
    /// <summary>
    /// Invoked with true for every mapped model after a wheel step actually moves the camera.
    /// </summary>
    [LuaExportWhiteList]
    public RefreshUIModelDelegate LuaScrollRefreshUIModel;
    
    /// <summary>
    /// 更新相机切换过渡（若正在切换）
    /// </summary>
    private bool                                            UpdateModelCameraChange()
    {
        // Returns true on every frame of a transition, including the final one, which Update uses
        // to suppress wheel zoom during transitions.
        if (!m_bModelCameraChanging)
            return false;
        
        m_fCameraChangeElapsed += Time.deltaTime;
        // Duration is positive because SetModelCameraChange applies zero or less immediately
        // without setting the changing flag.
        float t = Mathf.Clamp01(m_fCameraChangeElapsed / m_fCameraChangeDuration);
        float easedT = CalculateBezierValue(t, m_kModelCameraChangeCurve);

        // 相机相关计算使用相机的local space
        m_kModelCamera.transform.localPosition = Vector3.Lerp(m_fModelCameraChangeFromPos, m_fModelCameraChangeToPos, easedT);
        m_kModelCamera.transform.localRotation = Quaternion.Slerp(m_fModelCameraChangeFromRot, m_fModelCameraChangeToRot, easedT);
        if (t >= 1f)
        {
            // 过渡完成，设置到最终状态
            m_kModelCamera.transform.localPosition = m_fModelCameraChangeToPos;
            m_kModelCamera.transform.localRotation = m_fModelCameraChangeToRot;
            m_bModelCameraChanging = false;
        }
        return true; // 正在过渡中
    }

    /// <summary>
    /// Does nothing when either argument is null or no Lua handler is assigned.
    /// </summary>
    [LuaExportWhiteList]
    public void                                             DeserializationTransformLuaExporter(Transform kTransform, TransformLuaExporter kExporter)
    {
        if (kTransform == null || kExporter == null)
            return;

        LuaDeserializationTransformLuaExporter?.Invoke(kTransform, kExporter);
    }

    [LuaExportWhiteList]
    public Vector3                                          GetPositionFromContainer(Transform kTransform)
    {
        // Finds the first node whose list contains the model by a linear scan; unmapped models
        // give Vector3.zero.
        RectTransform kRectTransform = null;
        foreach (var kvp in m_kRectTransformToModelList)
        {
            var list = kvp.Value;
            if (list != null && list.Contains(kTransform))
            {
                kRectTransform = kvp.Key;
                break;
            }
        }

        if (kRectTransform == null)
            return Vector3.zero;

        kRectTransform.GetWorldCorners(m_kWorldCornerArray);
        // The midpoint of corners 0 and 2, the bottom-left and top-right, is the rect centre even
        // for a rotated rect.
        Vector3 vScreenPos = (m_kWorldCornerArray[0] + m_kWorldCornerArray[2]) * 0.5f;
        Vector3 vWorldPosition = m_kUICamera.WorldToScreenPoint(vScreenPos);
        vWorldPosition.z = m_kModelDefaultDepth;
        // Unlike GetModelPositionInContainer, this projects with the camera's live pose, so zoom
        // and transitions change the result.
        return m_kModelCamera.ScreenToWorldPoint(vWorldPosition);
    }

    /// <summary>
    /// Same lookup and centre as GetPositionFromContainer, but projected through the configured
    /// camera pose, matching where RefreshUINodeToModelNode places models.
    /// </summary>
    [LuaExportWhiteList]
    public Vector3                                          GetModelPositionInContainer(Transform kTransform)
    {
        RectTransform kRectTransform = null;
        foreach (var kvp in m_kRectTransformToModelList)
        {
            var list = kvp.Value;
            if (list != null && list.Contains(kTransform))
            {
                kRectTransform = kvp.Key;
                break;
            }
        }

        if (kRectTransform == null)
            return Vector3.zero;

        kRectTransform.GetWorldCorners(m_kWorldCornerArray);
        
        Vector2[] arrScreenPos = m_kScreenPosArray;
        for (int i = 0; i < 4; ++i)
            arrScreenPos[i] = m_kUICamera.WorldToScreenPoint(m_kWorldCornerArray[i]);

        m_kModelPosVec = (m_kWorldCornerArray[0] + m_kWorldCornerArray[2]) * 0.5f;
        m_kModelPosVec = m_kUICamera.WorldToScreenPoint(m_kModelPosVec);
        m_kModelPosVec.z = m_kModelDefaultDepth;

        // The temporary switch to the configured pose is undone right after the projection, so the
        // camera's live pose is unchanged when this returns.
        UpdateGlobalUIModelDepthOffset();

        Vector3 vModelWorldPos = m_kModelCamera.ScreenToWorldPoint(m_kModelPosVec);

        RestoreGlobalUIModelDepth();

        return vModelWorldPos;
    }

    /// <summary>
    /// A positive width writes _OutlineWidth into each child renderer's property block, inactive
    /// children included. Exactly -1 clears the whole block, removing any other per-renderer
    /// overrides too. Any other value, such as 0 or -2, leaves renderers unchanged.
    /// </summary>
    [LuaExportWhiteList]
    public void                                             SetModelOutlineWidth(Transform kModelNode, float outlineWidth)
    {
        if (kModelNode == null)
            return;

        var renderers = kModelNode.GetComponentsInChildren<Renderer>(true);
        if (renderers == null || renderers.Length == 0)
            return;

        foreach (var renderer in renderers)
        {
            if (renderer == null)
                continue;

            if (outlineWidth > 0f)
            {
                // The existing block is read first so other per-renderer properties survive the
                // width change.
                var block = new MaterialPropertyBlock();
                renderer.GetPropertyBlock(block);
                block.SetFloat("_OutlineWidth", outlineWidth);
                renderer.SetPropertyBlock(block);
            }
            else if (outlineWidth == -1f)
            {
                renderer.SetPropertyBlock(null);
            }
        }
    }

    /// <summary>
    /// 为模型创建独立材质实例并写入模板层级；材质未变化时复用已有实例
    /// </summary>
    private void                                            RefreshUIModelDepth(Transform kTransform, float fLayerStartIndex)
    {
        // Forced-layer models ignore the given layer and use 0.
        bool isForceLayer = m_kModelForceRefreshNode.ContainsKey(kTransform);
        float effectiveLayer = isForceLayer ? 0f : fLayerStartIndex;

        Renderer[] renderers = kTransform.GetComponentsInChildren<Renderer>(true);

        bool needRebuild = false;
        int count = 0;
        // Counts renderers whose material slots are all non-null; renderers with any empty slot
        // are never given material copies.
        for (int i = 0; i < renderers.Length; ++i)
        {
            if (renderers[i] == null)
                continue;
            var materials = renderers[i].sharedMaterials;
            bool hasNullMat = false;
            for (int j = 0; j < materials.Length; ++j)
            {
                if (materials[j] == null) { hasNullMat = true; break; }
            }
            if (hasNullMat) continue;
            count++;
        }

        List<RendererMatSnapshot> cachedList;
        // No cache or a different eligible-renderer count means the renderer set changed, so the
        // copies are rebuilt.
        if (!m_kModelMaterialCache.TryGetValue(kTransform, out cachedList) || cachedList.Count != count)
        {
            needRebuild = true;
        }
        else
        {
            // Any cached renderer that was destroyed, changed slot count, or now holds a material
            // other than our copy forces a rebuild, so material swaps made elsewhere are picked
            // up.
            for (int i = 0; i < cachedList.Count; ++i)
            {
                var snapshot = cachedList[i];
                if (snapshot.renderer == null)
                {
                    needRebuild = true;
                    break;
                }

                var rendererMaterials = snapshot.renderer.sharedMaterials;
                if (rendererMaterials.Length != snapshot.matInstances.Length)
                {
                    needRebuild = true;
                    break;
                }

                for (int j = 0; j < rendererMaterials.Length; ++j)
                {
                    if (rendererMaterials[j] != snapshot.matInstances[j])
                    {
                        needRebuild = true;
                        break;
                    }
                }

                if (needRebuild)
                    break;
            }
        }

        if (needRebuild)
        {
            // Restoring first puts the originals back and destroys the old copies, so the new
            // copies are cloned from original or externally assigned materials, not from earlier
            // copies.
            RestoreModelMaterials(kTransform);

            var newList = new List<RendererMatSnapshot>(renderers.Length);
            foreach (var r in renderers)
            {
                if (r == null) continue;
                var rawMats = r.sharedMaterials;
                bool hasNull = false;
                foreach (var m in rawMats) { if (m == null) { hasNull = true; break; } }
                if (hasNull) continue;

                // Each renderer gets its own copies, so stencil values written below do not affect
                // other objects sharing the original materials.
                var matInstances = new Material[rawMats.Length];
                for (int i = 0; i < rawMats.Length; i++)
                    matInstances[i] = new Material(rawMats[i]);

                r.sharedMaterials = matInstances;
                for (int i = 0; i < matInstances.Length; i++)
                    SetupUIModelMaterial(matInstances[i], effectiveLayer, isForceLayer);

                // Sync to DOTS RenderMeshArray so the hybrid renderer picks up the UI materials
                var rd = r.GetComponent<RD_Renderer>();
                // Receives a new list holding the same copies that were just assigned to the
                // renderer.
                rd?.SetMaterialsToDOTSAnimator(new List<Material>(matInstances));

                newList.Add(new RendererMatSnapshot
                {
                    renderer = r,
                    rawMaterials = rawMats,
                    matInstances = matInstances
                });
            }
            // The cache keeps originals and copies per renderer in the same slot order, which
            // RestoreModelMaterials relies on.
            m_kModelMaterialCache[kTransform] = newList;
            return;
        }

        // 复用已有材质实例，仅刷新模板参数
        for (int i = 0; i < cachedList.Count; i++)
        {
            var mats = cachedList[i].matInstances;
            for (int j = 0; j < mats.Length; j++)
                SetupUIModelMaterial(mats[j], fLayerStartIndex, isForceLayer);
        }
    }
    
    /// <summary>
    /// Writes the layer into whichever stencil properties the shader declares. With Equal, model
    /// pixels draw only where the stencil buffer holds that layer. Example: layer 2 on a normal
    /// model sets the value properties to 2 and the compare properties to 3, the Equal enum value;
    /// forced models get value 0 and compare 8, Always.
    /// </summary>
    private void                                            SetupUIModelMaterial(Material kMat, float fLayer, bool bForceLayer = false)
    {
        if (kMat == null)
            return;

        UnityEngine.Rendering.CompareFunction eCompare = bForceLayer ? UnityEngine.Rendering.CompareFunction.Always : UnityEngine.Rendering.CompareFunction.Equal;
        float fStencil = bForceLayer ? 0f : fLayer;

        if (kMat.HasProperty(s_StencilValueId)) kMat.SetFloat(s_StencilValueId, fStencil);
        if (kMat.HasProperty(s_StencilRefId)) kMat.SetFloat(s_StencilRefId, fStencil);
        if (kMat.HasProperty(s_StencilCompParamId)) kMat.SetFloat(s_StencilCompParamId, (float)(int)eCompare);
        if (kMat.HasProperty(s_StencilParamId)) kMat.SetFloat(s_StencilParamId, fStencil);
        if (kMat.HasProperty(s_StencilId)) kMat.SetFloat(s_StencilId, fStencil);
        if (kMat.HasProperty(s_StencilCompId)) kMat.SetFloat(s_StencilCompId, (float)(int)eCompare);
    }
    /// <summary>
    /// Lua entry that puts back a model's original materials and destroys its copies, without
    /// touching any mappings.
    /// </summary>
    [LuaExportWhiteList]
    public void                                             RestoreModelContainer(Transform kTransform)
    {
        RestoreModelMaterials(kTransform);
    }
    /// <summary>
    /// No-op for models without cached copies. Each renderer gets its original materials back,
    /// except slots that now hold a material not created here; those keep the newer material.
    /// </summary>
    private void                                            RestoreModelMaterials(Transform kTransform)
    {
        List<RendererMatSnapshot> cachedList;
        if (!m_kModelMaterialCache.TryGetValue(kTransform, out cachedList))
        {
            return;
        }
         
        for (int i = 0; i < cachedList.Count; i++)
        {
            var snapshot = cachedList[i];
            if (snapshot.renderer != null && snapshot.rawMaterials != null)
            {
                var curMats = snapshot.renderer.sharedMaterials;
                // If the renderer gained slots since caching, the originals array is widened so
                // the extra slots fit; they are filled from the current materials below.
                if (curMats.Length > snapshot.rawMaterials.Length)
                {
                    var newRaws = new Material[curMats.Length];
                    for (int j = 0; j < snapshot.rawMaterials.Length; ++j)
                        newRaws[j] = snapshot.rawMaterials[j];
                    snapshot.rawMaterials = newRaws;
                }

                // A slot beyond our copies or holding a different material was changed elsewhere,
                // so that material is kept instead of reverting to the cached original.
                for (int j = 0; j < curMats.Length; ++j)
                {
                    if (j >= snapshot.matInstances.Length || curMats[j] != snapshot.matInstances[j])
                    {
                        snapshot.rawMaterials[j] = curMats[j];
                    }
                }

                snapshot.renderer.sharedMaterials = snapshot.rawMaterials;

                // Sync cleaned raw materials back to RenderMeshArray
                var rd = snapshot.renderer.GetComponent<RD_Renderer>();
                rd?.SetMaterialsToDOTSAnimator(new List<Material>(snapshot.rawMaterials));
            }
            // The copies are destroyed immediately, and the cache entry is removed so the next
            // RefreshUIModelDepth rebuilds from scratch.
            if (snapshot.matInstances != null)
            {
                for (int j = 0; j < snapshot.matInstances.Length; j++)
                {
                    if (snapshot.matInstances[j] != null)
                    {
                        // 销毁之前创建的材质实例
                        UnityEngine.Object.DestroyImmediate(snapshot.matInstances[j]);
                    }
                }
            }
        }
        cachedList.Clear();
        m_kModelMaterialCache.Remove(kTransform);
    }

    /// <summary>
    /// 确保渲染数据缓冲容量足够
    /// </summary>
    private static void EnsureBufferCapacity(int needed)
    {
        // Example: with 16 slots and needed 17, NextPowerOfTwo gives 32; existing entries are
        // copied so earlier writes in the same frame survive the growth.
        if (s_modelMatrixBuffer.Length >= needed) return;
        int newCap = Mathf.NextPowerOfTwo(needed);
        var m = new Matrix4x4[newCap];
        System.Array.Copy(s_modelMatrixBuffer, m, s_modelMatrixBuffer.Length);
        s_modelMatrixBuffer = m;
        
        var s = new int[newCap];
        System.Array.Copy(s_sortingLayerBuffer, s, s_sortingLayerBuffer.Length);
        s_sortingLayerBuffer = s;
    }

    /// <summary>
    /// No duplicate check: the model is appended to the canvas list and the count rises on both
    /// paths. EnsureCameraRT makes sure the texture exists once any model is registered.
    /// </summary>
    private void                                                AddCanvasModelMapping(Transform kTransform, Canvas kCanvas)
    {
        if (kTransform == null || kCanvas == null) return;
        
        if (m_modelsByCanvas.ContainsKey(kCanvas))
        {
            m_modelsByCanvas[kCanvas].Add(kTransform);
            m_nModelCount++;
        }
        else
        {
            m_modelsByCanvas[kCanvas] = new List<Transform> { kTransform };
            m_nModelCount++;
        }
        EnsureCameraRT();
    }

    /// <summary>
    /// Signed distance along the UI camera's forward axis, larger when the canvas is further away;
    /// 0 when there is no UI camera.
    /// </summary>
    private float                                                GetCanvasDistance(Canvas canvas)
    {
        Camera cam = m_kUICamera;
        if (cam == null) return 0f;
        return Vector3.Dot(cam.transform.forward, canvas.transform.position - cam.transform.position);
    }

    /// <summary>
    /// Higher sortingOrder comes first; on a tie the nearer canvas comes first. Example: orders 10
    /// and 5 put the order-10 canvas first regardless of distance. List.Sort is not stable, so
    /// canvases comparing equal can swap places between calls.
    /// </summary>
    private int                                                 CompareCanvasesForModelLayer(Canvas a, Canvas b)
    {
        int orderA = a.sortingOrder;
        int orderB = b.sortingOrder;
        if (orderA != orderB)
        {
            return orderA > orderB ? -1 : 1;
        }

        float distA = GetCanvasDistance(a);
        float distB = GetCanvasDistance(b);
        if (Mathf.Approximately(distA, distB)) return 0;
        return distA < distB ? -1 : 1;
    }
    
    /// <summary>
    /// Drives whether Update enables the model camera.
    /// </summary>
    public  bool HasModel()
    {
        return m_nModelCount > 0;
    }

    /// <summary>
    /// 渲染自定义命令（供URP Renderer Feature调用）
    /// </summary>
    public void                                             RenderModelCommands(UnityEngine.Rendering.CommandBuffer cmd, ref RenderingData renderingData)
    {
        // 检查相机引用
        if (m_kUICamera == null || m_kModelCamera == null || m_modelsByCanvas == null || m_modelsByCanvas.Count == 0)
        {
            // Zeroing the count on early exit stops the render pass from reading quads left from
            // an earlier frame.
            s_globalModelRenderCount = 0;
            return;
        }
        // The canvas order and model list are rebuilt on every call, so canvas activation and
        // sortingOrder changes take effect on the next render.
        SortRenderLayerOrder();
        if (m_kRenderLayerOrder.Count == 0)
        {
           s_globalModelRenderCount = 0;
           return;
        }
        // Fills m_kGlobalModelsList from the backmost canvas forward and assigns each node its
        // layer in m_kModelCameraLayerByCanvas.
        SortModelsByContainer();
        int writeIndex = 0;
        for (int i = 0; i < m_kGlobalModelsList.Count; i++)
        {
            Transform model = m_kGlobalModelsList[i];
            if (model == null)
                continue;
            if (m_kModelToNodeMap.TryGetValue(model, out RectTransform kUINode) && kUINode != null)
            {
                // Falls back to layer 0 when the model's node received no layer in this pass.
                int needRestore = m_kModelCameraLayerByCanvas.TryGetValue(kUINode, out int leader) ? leader : 0;
                m_kGlobalUIModelLayerStartIndex[model] = needRestore;
                // Materials are refreshed every call, but copies are only rebuilt when
                // RefreshUIModelDepth detects a change.
                RefreshUIModelDepth(model, needRestore);

                // Forced-layer models are left for the second loop, so their quads always follow
                // the layered ones in the buffers.
                if (!m_kModelForceRefreshNode.ContainsKey(model))
                {
                    kUINode.GetWorldCorners(m_kWorldCornerArray);
                    
                    for (int j = 0; j < 4; ++j)
                    {
                        m_kScreenPosArray[j] = m_kUICamera.WorldToScreenPoint(m_kWorldCornerArray[j]);
                    }
                    
                    // The model's screen-space depth lets the node corners be unprojected onto the
                    // plane the model sits on.
                    float modelDepth = m_kModelCamera.WorldToScreenPoint(model.position).z;
                    Vector3 vMinWorld = new Vector3(float.MaxValue, float.MaxValue, 0f);
                    Vector3 vMaxWorld = new Vector3(float.MinValue, float.MinValue, 0f);
                    
                    for (int j = 0; j < 4; j++)
                    {
                        m_kModelPosVec.x = m_kScreenPosArray[j].x;
                        m_kModelPosVec.y = m_kScreenPosArray[j].y;
                        m_kModelPosVec.z = modelDepth;
                        
                        // Each corner is unprojected at the model's depth; the min/max box gives
                        // the node's world-space rect on that plane.
                        Vector3 worldPos = m_kModelCamera.ScreenToWorldPoint(m_kModelPosVec);
                        vMinWorld = Vector3.Min(vMinWorld, worldPos);
                        vMaxWorld = Vector3.Max(vMaxWorld, worldPos);
                    }
                    
                    // Example: corners that unproject to x -1..1 and y 0..3 give a quad centred at
                    // (0, 1.5, model z) with scale (2, 3, 0.1).
                    Vector3 position = new Vector3((vMinWorld.x + vMaxWorld.x) * 0.5f, (vMinWorld.y + vMaxWorld.y) * 0.5f, model.position.z);
                    Vector3 scale = new Vector3(vMaxWorld.x - vMinWorld.x, vMaxWorld.y - vMinWorld.y, 0.1f);
                    
                    // Capacity is checked before each write, so more than 16 quads grows both
                    // buffers.
                    EnsureBufferCapacity(writeIndex + 1);
                    s_modelMatrixBuffer[writeIndex] = Matrix4x4.TRS(position, Quaternion.identity, scale);
                    s_sortingLayerBuffer[writeIndex] = needRestore;
                    writeIndex++;
                }
            }
        }
        
        // Second pass over the same list for forced-layer models, using their registered node
        // instead of their mapped node.
        for (int i = 0; i < m_kGlobalModelsList.Count; i++)
        {
            Transform model = m_kGlobalModelsList[i];
            if (model == null)
                continue;
            if (m_kModelForceRefreshNode.TryGetValue(model, out RectTransform kNode) && kNode != null)
            {
                kNode.GetWorldCorners(m_kWorldCornerArray);
                
                for (int j = 0; j < 4; ++j)
                {
                    m_kScreenPosArray[j] = m_kUICamera.WorldToScreenPoint(m_kWorldCornerArray[j]);
                }
                
                float modelDepth = m_kModelCamera.WorldToScreenPoint(model.position).z;
                Vector3 vMinWorld = new Vector3(float.MaxValue, float.MaxValue, 0f);
                Vector3 vMaxWorld = new Vector3(float.MinValue, float.MinValue, 0f);
                
                for (int j = 0; j < 4; j++)
                {
                    m_kModelPosVec.x = m_kScreenPosArray[j].x;
                    m_kModelPosVec.y = m_kScreenPosArray[j].y;
                    m_kModelPosVec.z = modelDepth;
                    
                    Vector3 worldPos = m_kModelCamera.ScreenToWorldPoint(m_kModelPosVec);
                    vMinWorld = Vector3.Min(vMinWorld, worldPos);
                    vMaxWorld = Vector3.Max(vMaxWorld, worldPos);
                }
                
                Vector3 position = new Vector3((vMinWorld.x + vMaxWorld.x) * 0.5f, (vMinWorld.y + vMaxWorld.y) * 0.5f, model.position.z);
                Vector3 scale = new Vector3(vMaxWorld.x - vMinWorld.x, vMaxWorld.y - vMinWorld.y, 0.1f);
                
                EnsureBufferCapacity(writeIndex + 1);
                s_modelMatrixBuffer[writeIndex] = Matrix4x4.TRS(position, Quaternion.identity, scale);
                // 255 stays apart from the layers SortModelsByContainer assigns, which count up
                // from 1.
                s_sortingLayerBuffer[writeIndex] = 255; // 强制层级
                writeIndex++;
            }
        }

        // The count is published only after every quad is written.
        s_globalModelRenderCount = writeIndex;
    }
    
    // ====================================================================
    // 容器与模型相机缩放逻辑
    // ====================================================================
    private float                                           GetSubModuleOffset()
    {
        // 当前ModelCamera的层级与配置层级之间的delta
        return m_kModelCamera.transform.localPosition.z - m_kModelCameraLocalPosition.z;
    }
    
    /// <summary>
    /// Difference in world z between the model and the model camera.
    /// </summary>
    private float                                           GetSubModuleOffsetToModelRender(Transform kTransform)
    {
        // 获取某个模型相对ModelCamera的Z轴距离
        return kTransform.transform.position.z - m_kModelCamera.transform.position.z;
    }
    
    /// <summary>
    /// Re-places models only when the canvas order hash changes. Each mapped model is re-projected
    /// to depth default plus stack index times bias, minus the camera's z offset from its
    /// configured pose. Example: default 30, bias 25, index 1 and offset 0 give depth 55 and a
    /// scale factor of 55/30, about 1.83, so apparent size under perspective is kept.
    /// </summary>
    private void                                            UpdateModelGlobalOffset()
    {
        SortRenderLayerOrder();
        if (m_kRenderLayerOrder.Count == 0)
            return;
        int currentModelCanvasState = GetModelCanvasState(m_kRenderLayerOrder);
        if (currentModelCanvasState == m_iCachedCameraState)
            return;
        m_iCachedCameraState = currentModelCanvasState;
        foreach (var entry in m_modelsByCanvas)
        {
            List<Transform> list = entry.Value;
            if (list == null) continue;
            foreach (var kTransform in list)
            {
                if (kTransform == null || !m_kModelToNodeMap.TryGetValue(kTransform, out RectTransform kUINode)) continue;
                // Lua is notified before the reposition, so any transform Lua sets is what gets
                // re-projected.
                LuaRefreshUIModel?.Invoke(kTransform, true);
                Vector3 orVec = m_kModelCamera.WorldToScreenPoint(kTransform.transform.position);
                float zOffset = m_kModelCamera.transform.localPosition.z - m_kModelCameraLocalPosition.z;
                orVec.z = m_kModelDefaultDepth + GetCanvasStackIndex(entry.Key) * m_kModelMaterialBias - zOffset;
                Vector3 worldPos = m_kModelCamera.ScreenToWorldPoint(orVec);
                kTransform.transform.position = worldPos;
                // The factor multiplies the current localScale, so each run compounds on whatever
                // scale the model has at that moment.
                float depthScale = orVec.z / (m_kModelDefaultDepth - zOffset);
                kTransform.transform.localScale = new Vector3(
                    kTransform.transform.localScale.x * depthScale,
                    kTransform.transform.localScale.y * depthScale,
                    kTransform.transform.localScale.z * depthScale);
            }
        }
    }

    /// <summary>
    /// Only canvases with models that are active and enabled take part; a null or disabled canvas
    /// drops out of ordering, layers and rendering.
    /// </summary>
    private void                           SortRenderLayerOrder()
    {
        m_kRenderLayerOrder.Clear();
        
        foreach (var kvp in m_modelsByCanvas)
        {
            Canvas kCanvas = kvp.Key;
            if(kCanvas == null || !kCanvas.isActiveAndEnabled)
                continue;
            m_kRenderLayerOrder.Add(kCanvas);
        }
        if (m_kRenderLayerOrder.Count <= 1)
            return;

        // sortingOrder高的在先，相同时深度近的在先
        m_kRenderLayerOrder.Sort(CompareCanvasesForModelLayer);
    }
    
    /// <summary>
    /// Walks the sorted canvases from the back, so the backmost canvas gets layer 1 and nearer ones
    /// higher numbers. Example: a normal back canvas with two nodes gives both layer 1; a
    /// registered front canvas with two mapped RawImages gives them layers 2 and 3.
    /// </summary>
    private void                           SortModelsByContainer()
    {
        m_kGlobalModelsList.Clear();
        m_kModelCameraLayerByCanvas.Clear();
        int startIndex = 0;
        // 遍历排序后的Canvas列表，从后往前收集
        for (int i = m_kRenderLayerOrder.Count - 1; i >= 0; i--)
        {
            Canvas canvas = m_kRenderLayerOrder[i];

            if (m_modelsByCanvas.TryGetValue(canvas, out var models))
            {
                // 手动注册的容器Canvas：按其下每个RawImage分别分配层级
                if (m_kRegisteredContainerCanvases.Contains(canvas))
                {
                    // Only active RawImages are collected, so inactive child images get no layer
                    // and their models are left out of this pass.
                    canvas.GetComponentsInChildren<RawImage>(false, m_raw);
                   
                    foreach (var rawImage in m_raw)
                    {
                        if (rawImage == null) continue;
                        var rectTransform = (RectTransform)rawImage.transform;
                        
                        List<Transform> modelList;
                        if (m_kRectTransformToModelList.TryGetValue(rectTransform, out modelList) && modelList != null)
                        {
                            // A node keeps the first layer assigned to it in this pass.
                            if (!m_kModelCameraLayerByCanvas.ContainsKey(rectTransform))
                                m_kModelCameraLayerByCanvas[rectTransform] = ++startIndex;
                                
                            foreach (var model in modelList)
                            {
                                if (model != null)
                                    m_kGlobalModelsList.Add(model);
                            }
                        }
                    }
                }
                else
                {
                    // The whole non-registered canvas shares one layer, and the counter moves even
                    // if no model on it qualifies.
                    startIndex++;
                    foreach (var model in models)
                    {
                        if (model != null && m_kModelToNodeMap.TryGetValue(model, out RectTransform kRT) && kRT != null)
                        {
                            if (!m_kModelCameraLayerByCanvas.ContainsKey(kRT))
                                m_kModelCameraLayerByCanvas[kRT] = startIndex;
                            m_kGlobalModelsList.Add(model);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Order-sensitive hash of the sorting orders and instance ids of the canvases, seeded with 17
    /// and mixed with 31; unchecked lets the multiplications wrap on overflow. Null entries are
    /// skipped.
    /// </summary>
    internal static int                                     GetModelCanvasState(IList<Canvas> kCanvasOrder)
    {
        unchecked
        {
            int state = 17;
            for (int i = 0; i < kCanvasOrder.Count; i++)
            {
                Canvas canvas = kCanvasOrder[i];
                if (canvas == null)
                {
                    continue;
                }
                state = state * 31 + canvas.sortingOrder.GetHashCode();
                state = state * 31 + canvas.GetInstanceID();
            }
            return state;
        }
    }

    /// <summary>
    /// Cubic Bezier ease with endpoints (0,0) and (1,1) and control points (x1,y1) and (x2,y2) from
    /// the vector. Newton steps solve x(t) equal to the input ratio, then y(t) is returned. An
    /// all-zero vector selects the default control points below.
    /// </summary>
    private static float                                    CalculateBezierValue(float originalRatio, Vector4 bezier)
    {
        originalRatio = Mathf.Clamp01(originalRatio);

        float x1 = bezier.x;
        float y1 = bezier.y;
        float x2 = bezier.z;
        float y2 = bezier.w;

        if (x1 == 0f && y1 == 0f && x2 == 0f && y2 == 0f)
        {
            x1 = 0.25f;
            y1 = 0.1f;
            x2 = 0.25f;
            y2 = 1f;
        }

        // Control points are clamped to 0..1, which keeps x(t) monotonic so the Newton search has
        // one root.
        x1 = Mathf.Clamp01(x1);
        y1 = Mathf.Clamp01(y1);
        x2 = Mathf.Clamp01(x2);
        y2 = Mathf.Clamp01(y2);

        float t = originalRatio;
        const int iterations = 6;

        // Polynomial form x(t) = ax·t³ + cx·t² + bx·t. Example: control points (1/3, 1/3, 2/3,
        // 2/3) give bx 1, cx 0 and ax 0, so x(t) = t; the loop exits at once and the result equals
        // the input.
        float bxCoef = 3f * x1;
        float cxCoef = 3f * (x2 - x1) - bxCoef;
        float axCoef = 1f - bxCoef - cxCoef;

        float byCoef = 3f * y1;
        float cyCoef = 3f * (y2 - y1) - byCoef;
        float ayCoef = 1f - byCoef - cyCoef;

        for (int i = 0; i < iterations; i++)
        {
            float xEstimate = ((axCoef * t + cxCoef) * t + bxCoef) * t;
            float derivative = (3f * axCoef * t + 2f * cxCoef) * t + bxCoef;

            float deltaX = xEstimate - originalRatio;
            // Stops on convergence, or when the slope is too flat for a Newton step to be
            // meaningful.
            if (Mathf.Abs(deltaX) < 1e-5f) break;
            if (Mathf.Abs(derivative) < 1e-6f) break;

            t -= deltaX / derivative;
            // Clamping keeps t inside the curve's parameter range after an overshooting step.
            t = Mathf.Clamp01(t);
        }

        float value = ((ayCoef * t + cyCoef) * t + byCoef) * t;
        return Mathf.Clamp01(value);
    }

    /// <summary>
    /// The camera's target is cleared before the texture goes back to the pool; the flag is passed
    /// through to ReturnNewRenderTexture unchanged.
    /// </summary>
    private void                          ReleaseModelRT(bool bOnAllowRelease = false)
    {
        if (m_kModelRT != null)
        {
            // 归还 RenderTexture 到缓存池中
            m_kModelCamera.targetTexture = null;
            m_kQSRenderTexture = QS_QualitySystem.Instance.GetQSType<QS_RenderLevel>(QS_ModuleType.RenderingLevel).RenderTexture;
            m_kQSRenderTexture.ReturnNewRenderTexture(m_kModelRT,bOnAllowRelease);
            m_kModelRT = null;
        }
    }

    /// <summary>
    /// The texture is requested at the current screen size with a 16-bit depth buffer and ARGBHalf
    /// format, then bound as the model camera's target; m_kModelCamera must be assigned.
    /// </summary>
    private void EnsureCameraRT()
    {
        if (m_kModelRT == null)
        {
            m_kQSRenderTexture = QS_QualitySystem.Instance.GetQSType<QS_RenderLevel>(QS_ModuleType.RenderingLevel).RenderTexture;
            // 从缓存池中获取或新建一个 ModelRT，并绑定给相机
            m_kModelRT = m_kQSRenderTexture.NewRenderTexture(Screen.width, Screen.height, 16, false, RenderTextureFormat.ARGBHalf);
            m_kModelCamera.targetTexture = m_kModelRT;
        }
    }

    /// <summary>
    /// 更新ModelRT观察相机状态
    /// </summary>
    private void                                    Update()
    {
        // 1. 根据当前顶层容器切换相机配置
        RefreshSnapshotTargetForCurrentContainer();

        // 2. 缓存相机的启用状态（必须在修改 enabled 之前获取）
        bool wasCameraEnabled = m_kModelCamera != null && m_kModelCamera.enabled;

        // 3. 设置相机启用状态
        bool bShouldEnable = HasModel();
        // The camera renders only while at least one model is registered.
        m_kModelCamera.enabled = bShouldEnable;

        // 4. RT 尺寸检测：屏幕尺寸变化时重建
        if (bShouldEnable && m_kModelRT != null)
        {
            // Example: the screen changes from 1920x1080 to 2560x1440, so the old texture is
            // returned, a new one is made at the new size, and every node is refreshed so its
            // uvRect and texture point at the new one.
            bool rtSizeChanged = m_kModelRT.width != Screen.width || m_kModelRT.height != Screen.height;
            if (rtSizeChanged)
            {
                ReleaseModelRT(true);
                EnsureCameraRT();

                // 刷新所有 UI 节点
                foreach (var kUINode in m_kRectTransformToModelList.Keys)
                {
                    RefreshUINodeToModelNode(kUINode);
                }
            }
        }
  
        // 5. 相机关闭时清理 RT
        if (wasCameraEnabled && !bShouldEnable)
        {
            // 保存当前 RenderTexture，避免影响其他渲染
            var previousRT = RenderTexture.active;

            // The texture is cleared to transparent black before it is returned, so a RawImage
            // still holding it does not keep showing the last rendered models.
            RenderTexture.active = m_kModelRT;
            GL.Clear(false, true, new Color(0, 0, 0, 0));
            RenderTexture.active = previousRT;

            ReleaseModelRT(false);
        }

        // Wheel zoom runs only when no camera transition ran this frame and the camera is enabled.
        if (!UpdateModelCameraChange() && m_kModelCamera.enabled)
        {
            // 相机缩放逻辑处理
            m_fMouseWheel = Input.mouseScrollDelta.y;
            if (Mathf.Abs(m_fMouseWheel) > 0.01f)
            {
                // 1. 计算基础方向
                Vector3 dir = Vector3.forward; 
                if (cameraLookAt != null)
                {
                    // With a look-at point the camera moves toward or away from it; the offset
                    // vector grows with the move, but only its z is checked against the limits.
                    dir = (cameraLookAt.position - m_kModelCamera.transform.position).normalized;
                }
                
                float scrollSensitivity = m_fMouseWheel;
                GetCameraMaxNearOffset(); 
                GetCameraMaxFarOffset();
                bool bTransformed = false;
                // Example: near limit 5 and offset z 4; scroll +1 moving straight forward gives 5,
                // which is allowed. A further +1 would give 6 and is rejected.
                if (scrollSensitivity > 0 && scrollSensitivity + m_kModelDepthOffset.z <= GetCameraMaxNearOffset())
                {
                    // 平移相机
                    m_kModelCamera.transform.localPosition += (scrollSensitivity * dir);
                    m_kModelDepthOffset += scrollSensitivity * dir;
                    bTransformed = true;
                }
                else if(scrollSensitivity < 0 && scrollSensitivity + m_kModelDepthOffset.z >= -GetCameraMaxFarOffset())
                {
                    // 平移相机
                    m_kModelCamera.transform.localPosition += (scrollSensitivity * dir);
                    m_kModelDepthOffset += scrollSensitivity * dir;
                    bTransformed = true;
                }
                
                // Lua is told about every mapped model only when the camera actually moved.
                if (bTransformed)
                {
                    if (LuaScrollRefreshUIModel != null)
                    {
                        foreach (var kTransform in m_kModelToNodeMap.Keys)
                        {
                            LuaScrollRefreshUIModel.Invoke(kTransform, true);
                        }
                    }   
                } 
            }
        }

        // The rotation transition advances every frame, whether or not the camera is enabled.
        UpdateModelNodeChange();   
    }

    /// <summary>
    /// 初始化相机配置并注册材质加载
    /// </summary>
    private void Start()
    {
        // ==========================================================================
        // 计算模型相机矩阵（m_kModelToScreenMatrix）
        // ==========================================================================
        if (m_kModelCamera != null)
        {
            // Matrices are taken from the camera pose at Start and are not updated when the camera
            // moves later.
            Matrix4x4 worldToCameraMatrix = m_kModelCamera.worldToCameraMatrix;
            Matrix4x4 projectionMatrix = m_kModelCamera.projectionMatrix;
        
            m_kModelToScreenMatrix = (projectionMatrix * worldToCameraMatrix).inverse;
            m_kScreenToModelMatrix = projectionMatrix;
            
            // ==========================================================================
            // 配置初始化时候 摄像机的设置
            // ==========================================================================
            // 设置摄像机背景为透明颜色
            m_kModelCamera.clearFlags = CameraClearFlags.SolidColor;
            // A transparent clear colour lets the RawImages show only the models over the UI
            // behind them.
            m_kModelCamera.backgroundColor = new Color(0f, 0f, 0f, 0f);
            // 获得渲染摄像机配置的localPosition，用来计算模型的缩放
            m_kModelCameraLocalPosition = m_kModelCamera.transform.localPosition;
            m_kModelCameraLocalRotation = m_kModelCamera.transform.localRotation;
            m_kModelCameraPostion = m_kModelCamera.transform.position;
            m_kModelCameraLocalFOV = m_kModelCamera.fieldOfView;
            AssignUIModelsToCanvasByDistance();
        }

        // Dynamic marking tells Unity the mesh is meant to be updated often.
        m_kMesh = new Mesh();
        m_kMesh.name = "CanvasLayerMesh";
        m_kMesh.MarkDynamic();
        // When global event 5 fires, the handler starts an asynchronous load of the block
        // material; the loaded object arrives in LoadObjectFromManagerEnd.
        GlobalEventManager.RegisterEvent(5, (GlobalEventArgBase data) =>
        {
            m_loadRequestId = UT_ResourceLoadManager.Instance.LoadUObjectAsync("uiblockmat.mat",(param) =>
            {
                LoadObjectFromManagerEnd(param);
            });
            m_bMaterialLoaded = true; 
        }, false);
    }

    /// <summary>
    /// 材质加载完成回调
    /// </summary>
    public void LoadObjectFromManagerEnd(object param)
    {
        // A null result logs an error and leaves the previous material in place.
        if (param == null)
        {
            Debug.LogError("load error");
            return;
        }

        // A non-Material result becomes null through the as cast.
        m_kOutlineMat = param as Material;
    }

    /// <summary>
    /// 隐藏所有UI模型，并记录其原激活状态
    /// </summary>
    [LuaExportWhiteList]
    public void SuppressUIModelRendering()
    {
        // A model's state is recorded only the first time, so calling this twice does not
        // overwrite the true original state with the already-hidden one.
        foreach (var kvp in m_kModelToNodeMap)
        {
            Transform kModel = kvp.Key;
            if (!m_kModelActiveStates.ContainsKey(kModel))
                m_kModelActiveStates[kModel] = kModel.gameObject.activeSelf;
        }
        
        foreach (var kvp in m_kModelActiveStates)
        {
            // Every recorded model is hidden, including models recorded by an earlier call.
            kvp.Key.gameObject.SetActive(false);
        }
    }
    
    [LuaExportWhiteList]
    public void RestoreUIModelRendering()
    {
        // Models mapped after the suppress call are not in the map, so this restore leaves them as
        // they are.
        foreach (var kvp in m_kModelActiveStates)
        {
            kvp.Key.gameObject.SetActive(kvp.Value);
        }
        m_kModelActiveStates.Clear();
    }
    
    // Key为canvas，value为该canvas下的模型列表
    private Dictionary<Canvas, List<Transform>>          m_modelsByCanvas = new Dictionary<Canvas, List<Transform>>();
    /// <summary>
    /// Node to models under it; a node's entry is removed when its last model is removed.
    /// </summary>
    private Dictionary<RectTransform, List<Transform>>   m_kRectTransformToModelList = new Dictionary<RectTransform, List<Transform>>();
    /// <summary>
    /// Model to node; a model has at most one node.
    /// </summary>
    private Dictionary<Transform, RectTransform>         m_kModelToNodeMap = new Dictionary<Transform, RectTransform>();
    /// <summary>
    /// Camera pose per container canvas, written when the top container changes or when a camera
    /// change is requested.
    /// </summary>
    private readonly Dictionary<Canvas, CameraSnapshot>  m_cameraTargetBoundsMap = new Dictionary<Canvas, CameraSnapshot>();

    // 原始世界空间角点
    Vector3[] m_kWorldCornerArray = new Vector3[4];
    // UI相机的屏幕空间坐标
    private Vector2[] m_kUIScreenPosArray = new Vector2[4];
    // 模型相机的屏幕空间坐标
    Vector2[] m_kScreenPosArray = new Vector2[4];
    // UVRect缓存，避免GC
    private Rect m_kRawImageUVRect = Rect.zero;
    private Vector4 m_kDefaultCurve = Vector4.zero;
    
    // ModelPos缓存，UI坐标转换为世界坐标缓存，避免GC
    private Vector3 m_kModelPosVec = Vector3.zero;
    
    // 参与模型渲染排序的Canvas列表
    private readonly List<Canvas>         m_kRenderLayerOrder = new List<Canvas>(16);
    // 预分配缓存列表
    private readonly List<Vector3> m_kGlobalModeNode = new List<Vector3>(256);
    private readonly List<Vector2> m_kGlobalModelPosArrays = new List<Vector2>(256);
    private readonly List<Color32> m_kGlobalModelORArrays = new List<Color32>(256);
    private readonly List<int> m_kGlobalModelORArraysFront = new List<int>(256);
    /// <summary>
    /// Rebuilt on each RenderModelCommands call in back-to-front canvas order, possibly holding a
    /// model more than once.
    /// </summary>
    private readonly List<Transform> m_kGlobalModelsList = new List<Transform>(16);
    /// <summary>
    /// Reused buffer for the RawImages of a registered container canvas.
    /// </summary>
    private readonly List<RawImage> m_raw = new List<RawImage>(16);
    // 收集 m_kGlobalModelsList 时，按UI节点分配的层级值
    private readonly Dictionary<RectTransform, int> m_kModelCameraLayerByCanvas = new Dictionary<RectTransform, int>(16);
    
    // 手动注册的容器 Canvas，按其下的RawImage分别分配层级。
    private readonly HashSet<Canvas> m_kRegisteredContainerCanvases = new HashSet<Canvas>();
    // 强制层级模型与其对应的UI节点
    private readonly Dictionary<Transform, RectTransform> m_kModelForceRefreshNode = new Dictionary<Transform, RectTransform>();
    
    // ModelCamera 默认屏幕深度。
    private int m_kModelDefaultDepth             = 30;
    
    // 不同容器之间的层级深度间隔
    private int m_kModelMaterialBias                  = 25;
    
    // 滚轮缩放累计的相机偏移
    private Vector3 m_kModelDepthOffset         = Vector3.zero;
    
    /// <summary>
    /// Originals and per-model copies for one renderer, with slots in matching order.
    /// </summary>
    private struct RendererMatSnapshot
    {
        public Renderer renderer;
        public Material[] rawMaterials;
        public Material[] matInstances;
    }
    
    /// <summary>
    /// Local pose and FOV of the model camera, stored per container canvas.
    /// </summary>
    private struct CameraSnapshot
    {
        public Vector3 localPosition;
        public Quaternion localRotation;
        public float fieldOfView;
    }
    // 模型材质缓存：缓存渲染器原始材质和材质实例
    private Dictionary<Transform, List<RendererMatSnapshot>> m_kModelMaterialCache = new Dictionary<Transform, List<RendererMatSnapshot>>();
    
    /// <summary>
    /// Ids are resolved once; SetupUIModelMaterial writes only those the material's shader
    /// declares, so shaders using any of these property names pick up the layer.
    /// </summary>
    private static readonly int s_StencilValueId     = Shader.PropertyToID("_StencilValue");
    private static readonly int s_StencilRefId       = Shader.PropertyToID("_StencilRef");
    private static readonly int s_StencilCompParamId = Shader.PropertyToID("_StencilCompParam");
    private static readonly int s_StencilCompId      = Shader.PropertyToID("_StencilComp");
    private static readonly int s_StencilParamId     = Shader.PropertyToID("_StencilParam");
    private static readonly int s_StencilId          = Shader.PropertyToID("_Stencil");
    
    private void AssignUIModelsToCanvasByDistance()
    {
        
    }
    
    /// <summary>
    /// 确保列表容量
    /// </summary>
    /// <param name="list"></param>
    /// <param name="capacity"></param>
    /// <typeparam name="T"></typeparam>
    private void EnsureCapacity<T>(List<T> list, int capacity)
    {
        // Only grows the capacity, never shrinks it.
        if (list.Capacity < capacity)
            list.Capacity = capacity;
    }
    
    /// <summary>
    /// 获取Canvas在渲染层级列表中的索引
    /// </summary>
    /// <param name="canvas"></param>
    /// <returns></returns>
    private int GetCanvasStackIndex(Canvas canvas)
    {
        // A canvas missing from the current order gives -1 from IndexOf, clamped to 0, so it is
        // treated like the top canvas.
        return Mathf.Max(0, m_kRenderLayerOrder.IndexOf(canvas));
    }
}
