/*
 * Turns the occluder images of every block registered in MUIBlockMgr into one merged quad mesh
 * that is drawn into a render command buffer, and hides UI targets that lie fully behind one of
 * those quads. Update switches checking on or off from MUIBlockMgr's static flags, but only once
 * the lazily loaded block material is available. When block data is dirty, GenAllPreZMesh rebuilds
 * the mesh through GenPreZMesh. GenPreZMesh also fills the occluder screen rects and distances,
 * and ClearPreZ tests each target in MUIBlockMgr.blockTrans against them in a Burst job. A hidden
 * target gets CanvasGroup alpha 0, and a visible one is restored to alpha 1.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine.Rendering.Universal;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class MUIBlockBuffer : MonoBehaviour
{
    private const string UINODE = "UINode";
    /// <summary>
    /// Name that CheckUICamera looks up with GameObject.Find when uiCamera is unset or destroyed.
    /// </summary>
    const string UiCameraName = "UI Camera";
    /// <summary>
    /// Handle returned by the async material load; when isRes is set, DestroyMat passes it back to
    /// the loader to release the material.
    /// </summary>
    private long resID;
    static MUIBlockBuffer instance;
    public static MUIBlockBuffer Instance { get { return instance; } set { instance = value; } }
    static bool isRes = false;
    Material blockMat = null;
    /// <summary>
    /// The first read with no material starts one async load and returns null; SetMat fills
    /// blockMat later. isLoadingMat is never reset, even when the load fails, so later reads never
    /// start another load. Update reads this property, so reading it is also what triggers the
    /// load.
    /// </summary>
    public Material blockMat1 { get
        {
            if (blockMat == null && !isLoadingMat)
            {
                resID = UT_ResourceLoadManager.Instance.LoadUObjectAsync("uiblockmat.mat", SetMat);
                isLoadingMat = true;
            }
            return blockMat;
        }
    }
    
    /// <summary>
    /// Load callback: a null result logs an error and leaves blockMat null, and an object that is
    /// not a Material also leaves it null through the as cast.
    /// </summary>
    public void SetMat(object obj)
    {
        if (obj == null)
        {
            Debug.LogError("UIBlock初始化失败");
            return;
        }
        blockMat = obj as Material;
    }

    public Camera uiCamera = null;
    public Camera mainCamera = null;
    /// <summary>
    /// True while occlusion checking is on. Only Update changes it, and GenAllPreZMesh and
    /// ClearPreZ skip or undo their work while it is false.
    /// </summary>
    private bool checkRootFlag = false;
    private GameObject m_UINode = null;
    private MeshQuad meshQuad;
    private AllMRsTest allMRsTest;
    private bool isLoadingMat = false;
    /// <summary>
    /// Set only in Update, where it always ends equal to the new value of checkRootFlag.
    /// </summary>
    private bool lastNeedGenBufData = false;
    /// <summary>
    /// Merged occluder mesh, created in Start and rebuilt in place by GenAllPreZMesh; it is marked
    /// dynamic because its vertices are rewritten whenever block data changes.
    /// </summary>
    Mesh allPreZMesh;
    /// <summary>
    /// Scratch rect written by CheckScreenPosition; it is static, so every instance shares it.
    /// </summary>
    private static Rect checkRect;
    
    /// <summary>
    /// Runs once per target. It projects the target's rect to a screen box with the UI camera
    /// matrices and writes 1 to OutResults when the box fits inside an occluder rect nearer than
    /// the target, otherwise 0. Index i of RectBounds, Matrices and OutResults always refers to the
    /// same target.
    /// </summary>
    [BurstCompile]
    public struct JobCheckOccTransform : IJobParallelFor
    {
        /// <summary>
        /// Local rect of each target as (xMin, xMax, yMin, yMax), paired with its localToWorld
        /// matrix at the same index.
        /// </summary>
        [ReadOnly] public NativeArray<float4> RectBounds;
        [ReadOnly] public NativeArray<float4x4> Matrices;

        [ReadOnly] public float4x4 MatCameraWorld2Screen;
        [ReadOnly] public float4x4 MatProj;
        [ReadOnly] public float4 PixelRect;

        /// <summary>
        /// Occluder screen rects in pixels, in the same (xMin, xMax, yMin, yMax) layout, paired by
        /// index with their camera distances; both come from GenPreZMesh.
        /// </summary>
        [ReadOnly] public NativeArray<float4> OccRects;
        [ReadOnly] public NativeArray<float> OccDists;

        public NativeArray<byte> OutResults;

        // 并行任务的核心执行方法
        public void Execute(int index)
        {
            float4 rect = RectBounds[index];
            float4x4 currentMatrix = Matrices[index];

            // 展开为四个世界空间顶点
            float4 w0 = new float4(rect.x, rect.z, 0f, 1f);
            float4 w1 = new float4(rect.x, rect.w, 0f, 1f);
            float4 w2 = new float4(rect.y, rect.w, 0f, 1f);
            float4 w3 = new float4(rect.y, rect.z, 0f, 1f);

            // 计算带矩阵缩放的屏幕坐标
            float2 s0 = WorldToScreen(math.mul(currentMatrix, w0), MatCameraWorld2Screen, MatProj, PixelRect);
            float2 s1 = WorldToScreen(math.mul(currentMatrix, w1), MatCameraWorld2Screen, MatProj, PixelRect);
            float2 s2 = WorldToScreen(math.mul(currentMatrix, w2), MatCameraWorld2Screen, MatProj, PixelRect);
            float2 s3 = WorldToScreen(math.mul(currentMatrix, w3), MatCameraWorld2Screen, MatProj, PixelRect);

            // 求包围盒
            float xMin = s0.x, xMax = s0.x;
            float yMin = s0.y, yMax = s0.y;
            AccumulateMinMax(s1, ref xMin, ref xMax, ref yMin, ref yMax);
            AccumulateMinMax(s2, ref xMin, ref xMax, ref yMin, ref yMax);
            AccumulateMinMax(s3, ref xMin, ref xMax, ref yMin, ref yMax);
            // Packed in the same order as OccRects so that IsRectInside can compare the two
            // component by component.
            float4 tarScreenRect = new float4(xMin, xMax, yMin, yMax);

            // 计算当前控件的深度
            float4 localOrigin = math.mul(currentMatrix, new float4(0, 0, 0, 1));
            // Depth is the distance of the rect's pivot in front of the camera, as the occluders'
            // distances are; camera space looks down -z, so its z is negated.
            float tarDepth = -math.mul(MatCameraWorld2Screen, localOrigin).z;

            byte hideFlag = 0;
            // The first occluder that is nearer and fully contains the box decides the result.
            // With no occluders the loop never runs and the target stays visible (0).
            for (int j = 0; j < OccRects.Length; j++)
            {
                if (tarDepth > OccDists[j] && IsRectInside(tarScreenRect, OccRects[j]))
                {
                    hideFlag = 1;
                    break;
                }
            }
            OutResults[index] = hideFlag;
        }

        /// <summary>
        /// Maps a world point to pixels: camera space, then clip space, then a divide by w into
        /// normalized device coordinates in -1..1, then into the pixel rect. Example: NDC (0, 0)
        /// with pixel rect (0, 0, 1920, 1080) gives (0.5, 0.5) * (1920, 1080) = (960, 540).
        /// </summary>
        private static float2 WorldToScreen(in float4 worldPos, in float4x4 worldToCamera,
            in float4x4 projection, in float4 pixelRect)
        {
            float4 cameraPos = math.mul(worldToCamera, worldPos);
            float4 clipPos = math.mul(projection, cameraPos);
            float invW = 1.0f / clipPos.w;
            float2 ndc = clipPos.xy * invW;

            float2 pixelMin = new float2(pixelRect.x, pixelRect.y);
            float2 pixelSize = new float2(pixelRect.z, pixelRect.w);
            float2 normalizedView = (ndc + 1.0f) * 0.5f;

            return pixelMin + normalizedView * pixelSize;
        }

        private static void AccumulateMinMax(in float2 p, ref float xMin, ref float xMax, ref float yMin,
            ref float yMax)
        {
            if (p.x < xMin) xMin = p.x;
            if (p.x > xMax) xMax = p.x;
            if (p.y < yMin) yMin = p.y;
            if (p.y > yMax) yMax = p.y;
        }

        /// <summary>
        /// Inclusive containment on the (xMin, xMax, yMin, yMax) layout. A box touching B's edge
        /// still counts as inside; one crossing it does not.
        /// </summary>
        private static bool IsRectInside(in float4 rectA, in float4 rectB)
        {
            return rectA.x >= rectB.x && rectA.y <= rectB.y && rectA.z >= rectB.z && rectA.w <= rectB.w;
        }
    }
    

    /// <summary>
    /// Size thresholds in world units for CheckMeshHide. A renderer whose largest bounds size
    /// exceeds checkRectMax is never hidden. One above checkRectMin needs all eight projected box
    /// points inside a single occluder rect instead of just its center.
    /// </summary>
    private float checkRectMin = 15f;
    private float checkRectMax = 20f;

    /// <summary>
    /// Added to the UI camera view depth of each occluder image in GenPreZMesh. It places the
    /// image's quad, and its recorded distance, that far beyond the image.
    /// </summary>
    public float offset = 0.5f;
    /// <summary>
    /// Used both for the drawn mesh matrix and for the scale arguments passed to GenPreZMesh.
    /// </summary>
    private Vector3 itemScale = new Vector3(1, 1, 1);

    /// <summary>
    /// Renderers disabled by UpdateMeshItemsDown; ResetHideMrs enables them again.
    /// </summary>
    List<MeshRenderer> hideMrs = new List<MeshRenderer>();
    /// <summary>
    /// Occluder rects and distances that GenPreZMesh keeps index-aligned. GenAllPreZMesh clears
    /// them on every call, so they hold data only after a rebuild within that same call.
    /// </summary>
    List<Rect> vCheckScreenRects = new List<Rect>();
    List<float> vCheckViewDistance = new List<float>();
    List<RawImage> needGenMeshImages = new List<RawImage>();
    /// <summary>
    /// Corner buffers shared by GenPreZMesh and CheckScreenPosition; each call overwrites them.
    /// </summary>
    private Vector3[] vWorldCorners = new Vector3[4];
    private Vector2[] scrCorners = new Vector2[4];

    private Plane[] planes = new Plane[6];

    /// <summary>
    /// Candidate renderers for UpdateMeshItemsDown, supplied through RefreshMeshrenderers.
    /// </summary>
    public List<MeshRenderer> readyMRs = new List<MeshRenderer>();

    /// <summary>
    /// Buffers for allPreZMesh that GenPreZMesh appends to: four vertices and six indices per
    /// occluder image.
    /// </summary>
    List<Vector3> vertices = new List<Vector3>();
    List<int> indices = new List<int>();

    /// <summary>
    /// 合并UI遮挡信息，用于标记遮挡
    /// </summary>
    public bool GenAllPreZMesh(CommandBuffer cmdBuffer, ref RenderingData renderingData)
    {
        // Returns false with nothing drawn when no blocks are registered and no change is pending.
        // It also returns false when checking is off or a camera is missing; true means the mesh
        // was queued into cmdBuffer. renderingData is not read.
        if (MUIBlockMgr.blocks.Count == 0 && !MUIBlockMgr.blockDataDirty)
            return false;

        // Only the dirty rebuild below refills these lists, so ClearPreZ sees occluders only on
        // rebuild frames.
        vCheckScreenRects.Clear();
        vCheckViewDistance.Clear();
        needGenMeshImages.Clear();
        
        if (!checkRootFlag)
        {
            // With checking off, visibility is reset; lastNeedGenBufData is set only while the
            // last switch turned checking on.
            if (!lastNeedGenBufData)
                ClearPreZ();

            return false;
        }
        // mainCamera is only checked, never searched for, so drawing waits until it is assigned. A
        // missing UI camera is first looked up by name.
        if (!CheckUICamera() || !CheckMainCamera())
            return false;

        var view = uiCamera.transform;
        // Rebuild path: gather every block's occlusion images, append one quad per image, upload
        // the mesh, then run the target test in ClearPreZ with the freshly filled rects.
        if (MUIBlockMgr.blockDataDirty)
        {
            allPreZMesh.Clear();
            vertices.Clear();
            indices.Clear();
            foreach (var kv in MUIBlockMgr.blocks)
                needGenMeshImages.AddRange(kv.Value.OcclusionImages);
            for (int i = 0; i < needGenMeshImages.Count; i++)
                GenPreZMesh(needGenMeshImages[i], 0f, 0f, itemScale.x, itemScale.y);
            
            allPreZMesh.SetVertices(vertices);
            allPreZMesh.SetIndices(indices, MeshTopology.Triangles, 0);
            allPreZMesh.MarkModified();

            ClearPreZ();
        }

        // The mesh is drawn with zero translation, the UI camera's rotation and itemScale.
        Matrix4x4 worldMatrix1 = Matrix4x4.TRS(Vector3.zero, view.rotation, itemScale);
        cmdBuffer.DrawMesh(allPreZMesh, worldMatrix1, blockMat1);
        return true;
    }

    /// <summary>
    /// Sets the visibility of each target in MUIBlockMgr.blockTrans from the current occluder data.
    /// With occluders present, it runs JobCheckOccTransform over every target that has a
    /// RectTransform and sets alpha to 0 or 1. When checking is off or there are no occluders, it
    /// restores alpha 1 everywhere.
    /// </summary>
    public void ClearPreZ()
    {
        // 1. 数据有效性与空集合检查
        if (!checkRootFlag || vCheckScreenRects.Count == 0)
        {
            // 处理无遮挡数据时的回退
            for (int i = MUIBlockMgr.blockTrans.Count - 1; i >= 0; i--)
            {
                // This fallback never adds a CanvasGroup, so targets without one are left
                // unchanged.
                Transform checkRoot = MUIBlockMgr.blockTrans[i];
                if (checkRoot == null) continue;

                CanvasGroup canvasGroup = checkRoot.gameObject.GetComponent<CanvasGroup>();
                if (canvasGroup != null)
                    canvasGroup.alpha = 1.0f;
            }
            return;
        }

        // The same restore applies when no UI camera can be found, because projecting the targets
        // needs it.
        if (!CheckUICamera())
        {
            for (int i = MUIBlockMgr.blockTrans.Count - 1; i >= 0; i--)
            {
                Transform checkRoot = MUIBlockMgr.blockTrans[i];
                if (checkRoot == null) continue;

                CanvasGroup canvasGroup = checkRoot.gameObject.GetComponent<CanvasGroup>();
                if (canvasGroup != null)
                    canvasGroup.alpha = 1.0f;
            }
            return;
        }

        // ==========================================
        // 2. 将数据拷贝到 NativeArray 中
        // ==========================================
        int targetUICount = MUIBlockMgr.blockTrans.Count;
        // These returns happen before any allocation, so there is nothing to dispose.
        if (targetUICount <= 0) return;

        int occCount = vCheckScreenRects.Count;
        if (occCount <= 0) return;

        // 1. 提取遮挡体数据
        NativeArray<float4> occRects = new NativeArray<float4>(occCount, Allocator.TempJob);
        // From here on, the TempJob arrays must be disposed on every exit path, and each return
        // below does so.
        NativeArray<float> occDists = new NativeArray<float>(occCount, Allocator.TempJob);

        for (int i = 0; i < occCount; i++)
        {
            Rect rect = vCheckScreenRects[i];
            occRects[i] = new float4(rect.xMin, rect.xMax, rect.yMin, rect.yMax);
            occDists[i] = vCheckViewDistance[i];
        }

        // 2. 过滤并预取“活着”的目标
        int activeTargetCount = 0;
        // This counting pass sizes the job arrays. It uses the same null and RectTransform tests
        // as the fill pass, so activeIdx ends equal to activeTargetCount.
        for (int i = 0; i < targetUICount; i++)
        {
            Transform trans = MUIBlockMgr.blockTrans[i];
            if (trans == null) continue;

            // The cast covers a Transform that is itself a RectTransform; GetComponent is the
            // fallback.
            RectTransform rectTrans = trans as RectTransform;
            if (rectTrans == null)
                rectTrans = trans.GetComponent<RectTransform>();
            if (rectTrans == null) continue;

            activeTargetCount++;
        }

        if (activeTargetCount <= 0)
        {
            occRects.Dispose();
            occDists.Dispose();
            return;
        }

        // 3. 分配有效数据的内存
        NativeArray<int> targetIndices = new NativeArray<int>(activeTargetCount, Allocator.TempJob);
        // targetIndices maps each job slot back to its blockTrans index, since skipped entries
        // make the two differ. Example: blockTrans [A, null, B] fills slots 0 and 1 with indices 0
        // and 2.
        NativeArray<float4> rectBounds = new NativeArray<float4>(activeTargetCount, Allocator.TempJob);
        NativeArray<float4x4> matrices = new NativeArray<float4x4>(activeTargetCount, Allocator.TempJob);
        NativeArray<byte> nativeResults = new NativeArray<byte>(activeTargetCount, Allocator.TempJob);

        // 4. 填充数据并处理无 RectTransform 的 UI（记录原始索引）
        int activeIdx = 0;
        for (int i = 0; i < targetUICount; i++)
        {
            Transform trans = MUIBlockMgr.blockTrans[i];
            if (trans == null) continue;

            RectTransform rectTrans = trans as RectTransform;
            if (rectTrans == null)
                rectTrans = trans.GetComponent<RectTransform>();

            // A target without a RectTransform cannot be projected, so it is hidden outright, with
            // a CanvasGroup added if needed.
            if (rectTrans == null)
            {
                CanvasGroup canvasGroup = trans.gameObject.GetComponent<CanvasGroup>();
                if (canvasGroup == null)
                    canvasGroup = trans.gameObject.AddComponent<CanvasGroup>();
                canvasGroup.alpha = 0f;
                continue;
            }

            targetIndices[activeIdx] = i;
            // Passing the local rect and the localToWorld matrix lets the job compute the corners
            // itself instead of calling GetWorldCorners here.
            rectBounds[activeIdx] = new float4(rectTrans.rect.xMin, rectTrans.rect.xMax, rectTrans.rect.yMin,
                rectTrans.rect.yMax);
            matrices[activeIdx] = rectTrans.localToWorldMatrix;
            activeIdx++;
        }

        // 5. 组装 Job
        Rect uiCamPixelRect = uiCamera.pixelRect;
        float4 pixelRectF4 = new float4(uiCamPixelRect.x, uiCamPixelRect.y, uiCamPixelRect.width,
            uiCamPixelRect.height);

        JobCheckOccTransform job = new JobCheckOccTransform
        {
            RectBounds = rectBounds,
            Matrices = matrices,
            MatCameraWorld2Screen = uiCamera.worldToCameraMatrix,
            MatProj = uiCamera.projectionMatrix,
            PixelRect = pixelRectF4,
            OccRects = occRects,
            OccDists = occDists,
            OutResults = nativeResults
        };
        int activeCount = activeIdx;

        // ==========================================
        // 3. 执行并行计算与结果回收
        // ==========================================
        if (activeCount <= 0)
        {
            nativeResults.Dispose();
            matrices.Dispose();
            rectBounds.Dispose();
            targetIndices.Dispose();
            occRects.Dispose();
            occDists.Dispose();
            return;
        }

        int innerloopBatchCount = 64; // can be tuned, 32-128 is typical for simple work
        // Complete blocks until every slot is written, so the results can be read right away on
        // the main thread.
        JobHandle jobHandle = job.Schedule(activeCount, innerloopBatchCount);
        jobHandle.Complete();

        for (int i = 0; i < activeCount; i++)
        {
            // Maps the slot back through targetIndices to its original entry.
            Transform root = MUIBlockMgr.blockTrans[targetIndices[i]];
            if (root == null) continue;

            // Hidden targets get alpha 0, with a CanvasGroup added if missing. Visible ones get
            // alpha 1 only when a CanvasGroup already exists.
            if (nativeResults[i] == 1)
            {
                CanvasGroup canvasGroup = root.gameObject.GetComponent<CanvasGroup>();
                if (canvasGroup == null)
                {
                    canvasGroup = root.gameObject.AddComponent<CanvasGroup>();
                }

                canvasGroup.alpha = 0f;
            }
            else
            {
                CanvasGroup canvasGroup = root.gameObject.GetComponent<CanvasGroup>();
                if (canvasGroup != null)
                    canvasGroup.alpha = 1;
            }
        }

        nativeResults.Dispose();
        matrices.Dispose();
        rectBounds.Dispose();
        targetIndices.Dispose();

        occRects.Dispose();
        occDists.Dispose();
    }

    /// <summary>
    /// Main-thread test of a single target against the occluder lists. A null target, or one
    /// without a RectTransform, counts as hidden (true). Corners 0 and 2 of GetWorldCorners are
    /// bottom-left and top-right, so the rect is taken from them directly rather than from a
    /// bounding box.
    /// </summary>
    bool CheckScreenPosition(ref Transform targetTransform)
    {
        // 添加空值判断
        if (targetTransform == null)
            return true;

        var targetRectTrans = targetTransform.GetComponent<RectTransform>();
        if (targetRectTrans == null)
            return true;

        targetRectTrans.GetWorldCorners(vWorldCorners);
        for (int i = 0; i < 4; i++)
        {
            scrCorners[i] = RectTransformUtility.WorldToScreenPoint(uiCamera, vWorldCorners[i]);
        }

        float tarDepth = 0;
        // Viewport z is the distance along the camera's view axis in world units, the same measure
        // as the recorded occluder distances.
        tarDepth = uiCamera.WorldToViewportPoint(targetRectTrans.position).z;
        checkRect.xMin = scrCorners[0].x;
        checkRect.xMax = scrCorners[2].x;
        checkRect.yMin = scrCorners[0].y;
        checkRect.yMax = scrCorners[2].y;
        for (int i = 0; i < vCheckScreenRects.Count; i++)
        {
            Rect occ = vCheckScreenRects[i];
                
            var occDist = vCheckViewDistance[i];
            if (tarDepth > occDist && IsRectInside(checkRect, occ))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Inclusive containment, so edges may touch. Example: small x 10..20, y 10..20 inside big x
    /// 10..50, y 0..40 is true; a small xMax of 51 makes it false.
    /// </summary>
    public bool IsRectInside(Rect small, Rect big)
    {
        return small.xMin >= big.xMin && small.xMax <= big.xMax && small.yMin >= big.yMin && small.yMax <= big.yMax;
    }

    /// <summary>
    /// Unity's object truthiness treats a destroyed camera as missing, which triggers a new lookup
    /// by name. Returns false while no such object or Camera component exists.
    /// </summary>
    bool CheckUICamera()
    {
        if (!uiCamera)
        {
            GameObject uiCameraObj = GameObject.Find(UiCameraName);
            if (uiCameraObj != null)
                uiCamera = uiCameraObj.GetComponent<Camera>();
            if (!uiCamera)
                return false;
        }
        return true;
    }

    bool CheckMainCamera()
    {
        if (!mainCamera)
            return false;
        return true;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void Awake()
    {
        // Awake and OnEnable both register this component as Instance, so the most recently woken
        // or enabled one wins.
        Instance = this;
    }

    /// <summary>
    /// 组件加载完毕
    /// </summary>
    private void Start()
    {
        // Scene lookups and mesh creation happen here, so GenAllPreZMesh relies on Start having
        // run first.
        m_UINode = GameObject.Find(UINODE);
        allMRsTest = FindObjectOfType<AllMRsTest>();
        allPreZMesh = new UnityEngine.Mesh();
        allPreZMesh.name = "AllPreZMesh";
        allPreZMesh.MarkDynamic();
    }

    /// <summary>
    /// 激活
    /// </summary>
    void OnEnable()
    {
        Instance = this;
    }

    /// <summary>
    /// 更新
    /// </summary>
    void Update()
    {
        // Checking switches on or off once per change of request. Both directions wait for
        // blockMat1, and reading it starts the material load, so the flag can lag the request
        // until the load finishes.
        if (MUIBlockMgr.needGenBufData && MUIBlockMgr.applyRootFlag)
        {
            if (checkRootFlag)
            {
                return;
            }

            if (blockMat1 == null)
            {
                return;
            }
            
            checkRootFlag = true;
        }
        else
        {
            if (!checkRootFlag)
            {
                return;
            }

            if (blockMat1 == null)
            {
                return;
            }
            
            // Turning checking off re-enables any renderers that UpdateMeshItemsDown disabled.
            ResetHideMrs();
            checkRootFlag = false;
        }

        // Reached only on the frame the flag flips, so it records whether checking was requested
        // at the last switch; a switch off, even with buffer data still requested, lets
        // GenAllPreZMesh show the hidden targets again.
        lastNeedGenBufData = MUIBlockMgr.needGenBufData && MUIBlockMgr.applyRootFlag;
    }

    void OnDestroy()
    {
        DestroyMat();
        // Instance is cleared only if it still points here, so a newer registered instance stays.
        if (Instance == this)
        {
            Instance = null;
        }
    }
    
    private void DestroyMat()
    {
        // When isRes is set, the loader releases the material by its handle; otherwise
        // Resources.UnloadAsset is used.
        if (blockMat)
        {
            if (isRes)
            {
                UT_ResourceLoadManager.Instance.UnLoadUObjectByID(resID);
            }
            else
            {
                Resources.UnloadAsset(blockMat);
            }
        }
        
        blockMat = null;
    }

    private struct MeshQuad
    {
        public Vector2 tl;
        public Vector2 bl;
        
        public Vector2 tr;
        public Vector2 br;
    }

    /// <summary>
    /// Reports whether an AllMRsTest exists, searching the scene again only when the cached
    /// reference is missing or destroyed.
    /// </summary>
    bool FindMeshs()
    {
        if (allMRsTest == null)
        {
            allMRsTest = FindObjectOfType<AllMRsTest>();
            if (allMRsTest == null)
                return false;
        }

        return true;
    }

    /// <summary>
    /// 生成遮挡数据
    /// </summary>
    private void GenPreZMesh(RawImage raw, float blockAddSizeW, float  blockAddSizeH,float scaleX,float scaleY)
    {
        // A null image adds neither a quad nor an occluder rect.
        if (raw == null) 
            return;

        // 1. 获取节点和数据
        Transform nodeTrans = raw.transform;          // 节点
        RectTransform rectTransform = nodeTrans.GetComponent<RectTransform>();          // 节点

        // Corners come in GetWorldCorners order (bottom-left, top-left, top-right, bottom-right),
        // are projected to UI camera pixels, then shifted by the padding.
        rectTransform.GetWorldCorners(vWorldCorners);
        for (int i = 0; i < 4; i++)
        {
            scrCorners[i] = RectTransformUtility.WorldToScreenPoint(uiCamera, vWorldCorners[i]);
            scrCorners[i].x += blockAddSizeW;
            scrCorners[i].y += blockAddSizeH;
        }

        // x_w starts at the near plane but is overwritten in the loop with the image pivot's view
        // depth plus offset, the same value for all four corners. Example: a pivot 10 units in
        // front with offset 0.5 gives 10.5.
        float x_w = uiCamera.nearClipPlane;
        
        for (int i = 0; i < 4; i++)
        {
            x_w = uiCamera.WorldToViewportPoint(rectTransform.position).z + offset;
            // Unprojecting at one common depth puts all four corners on a plane facing the camera,
            // so the quad covers the image's screen area at a fixed distance.
            vWorldCorners[i] = uiCamera.ScreenToWorldPoint(new Vector3(scrCorners[i].x, scrCorners[i].y, x_w));
        }

        Rect rect = new Rect(0, 0, 1, 1);
        // Screen rect built from the bottom-left and top-right corners, stored at the same index
        // as its depth for the occlusion tests.
        rect.xMin = scrCorners[0].x;
        rect.xMax = scrCorners[2].x;
        rect.yMin = scrCorners[0].y;
        rect.yMax = scrCorners[2].y;
        vCheckScreenRects.Add(rect);
        vCheckViewDistance.Add(x_w);
        // 5. 添加顶点数据
        int startIndex = vertices.Count;
        
        indices.Add(startIndex);
        indices.Add(startIndex + 1);
        indices.Add(startIndex + 2);
        indices.Add(startIndex + 2);
        indices.Add(startIndex + 3);
        indices.Add(startIndex);
        
        vertices.Add(vWorldCorners[0]);
        vertices.Add(vWorldCorners[1]);
        vertices.Add(vWorldCorners[2]);
        vertices.Add(vWorldCorners[3]);
    }

    void UpdateMeshItemsDown()
    {
        // ResetHideMrs also empties readyMRs, and that happens before the count check below.
        ResetHideMrs();

        if (readyMRs.Count == 0)
            return;

        hideMrs.Clear();
        // Only renderers inside the main camera frustum are tested against the occluder rects.
        // Those that pass are disabled and remembered in hideMrs.
        planes = GeometryUtility.CalculateFrustumPlanes(mainCamera);
        foreach (var item in readyMRs)
        {
            if (GeometryUtility.TestPlanesAABB(planes, item.bounds))
            {
                if (CheckMeshHide(item))
                {
                    item.enabled = false;
                    hideMrs.Add(item);
                }
            }
        }
    }

    /// <summary>
    /// 清理遮挡物隐藏状态
    /// </summary>
    private void ResetHideMrs()
    {
        foreach (var item in hideMrs)
        {
            // Destroyed renderers compare equal to null and are skipped.
            if (item == null)
                continue;

            item.enabled = true;
        }
        hideMrs.Clear();

        // Candidates must be supplied again through RefreshMeshrenderers after this.
        readyMRs.Clear();
    }

    /// <summary>
    /// 重新加载遮挡处理的模型容器
    /// </summary>
    public void RefreshMeshrenderers(List<MeshRenderer> mrs)
    {
        // Replaces the candidate list with the given renderers; the caller's collection is only
        // read.
        readyMRs.Clear();
        readyMRs.AddRange(mrs);
    }

    public void RefreshMeshrenderers(MeshRenderer[] mrs)
    {
        readyMRs.Clear();
        readyMRs.AddRange(mrs);
    }


    /// <summary>
    /// Reused buffer so that Mathf.Max over the three sizes does not allocate an array on each
    /// call.
    /// </summary>
    float[] vec3 = new float[3];
    /// <summary>
    /// 检查模型会否被UI遮挡
    /// </summary>
    bool CheckMeshHide(MeshRenderer mr)
    {
        // The largest bounds size picks one of three bands: above checkRectMax, never hidden;
        // above checkRectMin, all eight projected points must lie in one occluder rect; otherwise
        // the projected center must lie in any rect. Example: size (4, 18, 6) has largest 18, so
        // the eight-point test applies; size (2, 3, 1) uses the center test.
        Bounds targetBounds = mr.bounds;
        Vector3 size = targetBounds.size;
        vec3[0] = size[0];
        vec3[1] = size[1];
        vec3[2] = size[2];
        var val = Mathf.Max(vec3);
        if(val > checkRectMax)
            return false;

        Vector3 pos = targetBounds.center;
        
        if (val > checkRectMin)
        {
            // The eight points are the center plus or minus the full size on each axis, so the
            // tested box spans twice the bounds.
            Vector2 LU = mainCamera.WorldToScreenPoint(new Vector3(pos.x - size.x, pos.y + size.y, pos.z + size.z));
            Vector2 LL = mainCamera.WorldToScreenPoint(new Vector3(pos.x - size.x, pos.y + size.y, pos.z - size.z));
            Vector2 RU = mainCamera.WorldToScreenPoint(new Vector3(pos.x + size.x, pos.y + size.y, pos.z + size.z));
            Vector2 UL = mainCamera.WorldToScreenPoint(new Vector3(pos.x - size.x, pos.y - size.y, pos.z+ size.z));
            Vector2 UB = mainCamera.WorldToScreenPoint(new Vector3(pos.x - size.x, pos.y - size.y, pos.z- size.z));
            Vector2 UU = mainCamera.WorldToScreenPoint(new Vector3(pos.x + size.x, pos.y - size.y, pos.z+ size.z));
            Vector2 BU = mainCamera.WorldToScreenPoint(new Vector3(pos.x + size.x, pos.y + size.y, pos.z- size.z));
            Vector2 BB = mainCamera.WorldToScreenPoint(new Vector3(pos.x + size.x, pos.y - size.y, pos.z- size.z));

            // Rect.Contains includes the min edges and excludes the max edges. No distance
            // comparison is made here, unlike the UI target test.
            foreach (var item in vCheckScreenRects)
            {
                if (item.Contains(LU)
                    && item.Contains(LL)
                    && item.Contains(RU)
                    && item.Contains(UL)
                    && item.Contains(UB)
                    && item.Contains(UU)
                    && item.Contains(BU)
                    && item.Contains(BB))
                    return true;
            }
            return false;
        }

        Vector2 ps = mainCamera.WorldToScreenPoint(pos);
        foreach (var item in vCheckScreenRects)
        {
            if(item.Contains(ps))
                return true;
        }
        return false;
    }
}
