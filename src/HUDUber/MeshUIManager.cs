/*
 * Draws the HUD as one shared mesh. Init loads a config asset, then a background texture and every
 * configured prefab; once the loaded count reaches the total, it builds the mesh, atlas, font,
 * animation and job managers and registers each prefab panel as a template keyed by its config
 * index. AddMeshUI copies a template into a pooled MeshUIGroup under an id from GetMeshUIID;
 * RemoveMeshUI gives the id back. Each frame UpdateJob gathers draw data and refreshes positions
 * and scales, then FinishJob writes the mesh. OnClick hit-tests clickable panels in depth order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Unity.Collections.LowLevel.Unsafe;
using UnityEngine;
using HappyEngine.Base;
using HUDUber.Prefab;

namespace HUDUber
{
    public partial class MeshUIManager : SingletonMonoBehaviour<MeshUIManager>
    {
        /// <summary>
        /// MeshUI 初始化状态
        /// </summary>
        public enum InitState
        {
            NotStarted,      // 未开始
            LoadingAssets,   // 正在加载资源
            Ready,           // 可用
            Failed           // 失败
        }

        /// <summary>
        /// 预加载的Prefab缓存项
        /// </summary>
        private struct PrefabCacheItem
        {
            /// <summary>
            /// Config index of the prefab; becomes the key in m_kPanelTemplate once the panel is
            /// built.
            /// </summary>
            public int index;
            public HUDPrefabScriptPanel prefabScript;
            public string path;
            public string displayName;
        }

        /// <summary>
        /// 配置资产路径
        /// </summary>
        private const string CONFIG_PATH = "meshuiconfig.asset";

        /// <summary>
        /// 配置资产引用
        /// </summary>
        private MeshUIConfig m_kConfig;

        /// <summary>
        /// 初始化状态
        /// </summary>
        private InitState m_eInitState = InitState.NotStarted;
        
        /// <summary>
        /// 总资产数量（背景tex + prefab数量）
        /// </summary>
        private int m_iTotalAssetCount;
        
        /// <summary>
        /// 已加载的资产数量
        /// </summary>
        private int m_iLoadedAssetCount;
        
        /// <summary>
        /// 已加载的prefab索引集合
        /// </summary>
        private HashSet<int> m_kLoadedPrefabIndices = new HashSet<int>();
        
        /// <summary>
        /// 已加载的prefab缓存（按顺序存储）
        /// </summary>
        private List<PrefabCacheItem> m_kCachedPrefabs = new List<PrefabCacheItem>();
        
        /// <summary>
        /// 获取初始化状态
        /// </summary>
        public InitState GetInitState() { return m_eInitState; }
        
        /// <summary>
        /// 是否已准备就绪
        /// </summary>
        public bool IsReady() { return m_eInitState == InitState.Ready; }
        
        /// <summary>
        /// 设置初始化状态（内部使用）
        /// </summary>
        internal void SetInitState(InitState state) { m_eInitState = state; }

        /// <summary>
        /// 获取字体帮助类
        /// </summary>
        public MeshUIFontHelper GetFontHelper() { return m_kFontHelper; }

        /// <summary>
        /// Group lookup used only by UpdateLogic; AddMeshUI and RemoveMeshUI work on
        /// m_kMeshUIGroupList instead and never touch this map.
        /// </summary>
        public Dictionary<int, MeshUIGroup> m_kMeshUIMap = new Dictionary<int, MeshUIGroup>();
        /// <summary>
        /// Groups returned by RemoveMeshUI, reused by AddMeshUI before any new group is allocated.
        /// </summary>
        private Queue<MeshUIGroup> m_kMeshUIGroupPool = new Queue<MeshUIGroup>(128);
        /// <summary>
        /// Ids of live panels in the order they were added; UpdateJob walks this list to push world
        /// positions and scales into the job's panel data.
        /// </summary>
        private List<int> m_kActivePanelIds = new List<int>(128);
        /// <summary>
        /// Built panel of each loaded prefab keyed by config index; AddMeshUI calls BuildNew on
        /// these, so the templates themselves are never drawn.
        /// </summary>
        public Dictionary<int, Panel> m_kPanelTemplate = new Dictionary<int, Panel>();
        public List<Panel> m_kDrawPanelList = new List<Panel>();
        /// <summary>
        /// 各 panel 上一次计算的与追随目标的水平距离。
        /// </summary>
        public Dictionary<int, float> m_kDistanceMap = new Dictionary<int, float>();
        /// <summary>
        /// 各 panel 上一次记录的相机距离缩放系数。
        /// </summary>
        public Dictionary<int, float> m_kScaleMap = new Dictionary<int, float>();
        /// <summary>
        /// Squared screen-space move below which UpdateLogic keeps a panel's previous root
        /// position, e.g. a move of 0.2 units gives 0.04 &lt; 0.05 and is ignored.
        /// </summary>
        public float PosStep = 0.05f;
        
        /// <summary>
        /// 字体帮助类
        /// </summary>
        [Header("字体")]
        public MeshUIFontHelper m_kFontHelper = new MeshUIFontHelper();
        
        /// <summary>
        /// Reference field of view and scale for GetScaleWithCameraDist: at this fov, a factor of 1
        /// is reached when the camera is baseScale units from the focused player.
        /// </summary>
        public float baseFov = 25.0f;
        public float baseScale = 55.0f;
        
        /// <summary>
        /// Limit on the absolute clip-space x and y beyond which a panel is culled; 1 would be
        /// exactly the screen edge, so 1.1 keeps panels slightly past the border.
        /// </summary>
        public static float ClipBorder = 1.1f;
        public static int MAX_NORMAL_ATLAS_NUM = 2;
        /// <summary>
        /// 所有注册了MeshUI的Panel
        /// </summary>
        public MeshUIGroup[] m_kMeshUIGroupList;
        /// <summary>
        /// Next id never handed out; GetMeshUIID advances it until it reaches the array length and
        /// then draws only from m_iAvailMeshUIGroupQue.
        /// </summary>
        public int m_iAvailMeshUIGroupIdx;
        /// <summary>
        /// Ids freed by ReleaseMeshUI, reused in release order.
        /// </summary>
        public Queue<int> m_iAvailMeshUIGroupQue;
        /// <summary>
        /// 主摄像机
        /// </summary>
        public Camera m_kMainCamera;
        /// <summary>
        /// VP矩阵
        /// </summary>
        public Matrix4x4 MainCameraVP;
        /// <summary>
        /// MeshUI Mesh对象
        /// </summary>
        public Mesh m_kMesh;
        public MeshRenderer m_kMeshRenderer;
        public MeshFilter m_kMeshFilter;
        public RectTransform m_kCanvasRect;
        /// <summary>
        /// 推送的可接受脚点击的面板[当前帧]
        /// </summary>
        public LinkedList<int> m_kClickablePanelList = new LinkedList<int>();

        /// <summary>
        /// true 表示当前场景启用 3D HUD 距离/空间缩放逻辑；false 表示 2D UI HUD。
        /// </summary>
        public bool m_bIs3DScene = false;

        /// <summary>
        /// Scale limits and display distance used only when m_bIs3DScene is true; maxDisplayDist is
        /// both the cull distance and the divisor of the scale interpolation in UpdateJob.
        /// </summary>
        public Hud3DDistanceConfig m_kHud3DDistanceConfig;
        /// <summary>
        /// 普通图集映射
        /// </summary>
        public Dictionary<string, AtlasIdxGroup> m_kTexture_AtlasIdMap;
        /// <summary>
        /// Shared scratch vector for WorldToClipPos; being static, concurrent calls from several
        /// threads would overwrite each other's input.
        /// </summary>
        public static Texture2DArray textureArray;
        public Texture2D kBGTexture;
        public static Vector4 m_kTempPos = new Vector4();

        public void SetScene3DMode(bool bIs3D)
        {
            m_bIs3DScene = bIs3D;
        }

        /// <summary>
        /// Values take effect on the next UpdateJob; scaleMin and scaleMax are both the lerp ends
        /// and the clamp range of the 3D scale.
        /// </summary>
        public void SetHud3DDistConfig(float fScaleMin, float fScaleMax, float fMaxDisplayDist)
        {
            m_kHud3DDistanceConfig.scaleMin = fScaleMin;
            m_kHud3DDistanceConfig.scaleMax = fScaleMax;
            m_kHud3DDistanceConfig.maxDisplayDist = fMaxDisplayDist;
        }

        /// <summary>
        /// 获取指定文字在动态图片集中的区域
        /// </summary>
        /// <param name="kIdxGroup"></param>
        /// <returns></returns>
        public Rect? GetTextureRect(AtlasIdxGroup kIdxGroup)
        {
            // atlasIdx picks the dynamic atlas and texIdx the entry inside it; the result is
            // whatever that atlas reports for the entry.
            return m_kDynamicAtlasList[kIdxGroup.atlasIdx].GetTextureRect(kIdxGroup.texIdx);
        }

        public Action<int, int> DispatchClickFun;

        /// <summary>
        /// 初始化 MeshUI 系统
        /// 会触发异步加载配置资产和所有Prefab
        /// 加载完成后自动标记为Ready状态
        /// </summary>
        public void Init()
        {
            // Init runs only from NotStarted, so a Failed load also blocks a second Init on this
            // instance.
            if (m_eInitState != InitState.NotStarted)
            {
                UnityEngine.Debug.LogWarning("[MeshUIManager] Init already called");
                return;
            }
            
            // Claims ownership of the static native buffers for this instance, which the finalizer
            // checks before releasing them.
            m_iInitGeneration = ++s_iInitGeneration;
            Graphic.Init();
            // One slot per possible mesh UI id; ids handed out by GetMeshUIID index straight into
            // this array.
            m_kMeshUIGroupList = new MeshUIGroup[MeshUIJobManager.MaxPanelCount];
            m_iAvailMeshUIGroupQue = new Queue<int>();
            m_kMainCamera = SingletonMonoBehaviour<LC_WorldManager>.Instance.m_kMainCamera;
            m_kCanvasRect = SingletonMonoBehaviour<LC_WorldManager>.Instance.m_kUIHUDRect;

            // Stale 3D hysteresis entries would make the first UpdateJob compare against values
            // from an earlier session.
            m_kDistanceMap.Clear();
            m_kScaleMap.Clear();

            
            // 开始异步加载配置资产
            StartLoadConfig();
        }

        /// <summary>
        /// 释放MeshUI相关资源
        /// </summary>
        public void UnInit()
        {
            // After this the font helper is null, so GetFontHelper returns null and the font
            // cannot be used again without a new helper.
            m_kFontHelper.UnInitFont();
            m_kFontHelper = null;
            VertexHelper.ReleaseStaticNativeDatas();
            DispatchClickFun = null;

            m_kDistanceMap.Clear();
            m_kScaleMap.Clear();
        }

        /// <summary>
        /// Counts Init calls across instances; an instance owns the static native buffers only
        /// while its own generation is the latest.
        /// </summary>
        private static volatile int s_iInitGeneration = 0;
        private int m_iInitGeneration = -1;

        ~MeshUIManager()
        {
            // The finalizer releases the static native buffers again in case UnInit never ran,
            // unless a later instance has initialized and is using them.
            if (m_iInitGeneration != s_iInitGeneration) return;
            VertexHelper.ReleaseStaticNativeDatas();
        }

        /// <summary>
        /// 构建MeshUI的Mesh对象
        /// </summary>
        public void InitMesh()
        {
            // Needs MeshFilter and MeshRenderer on this object and a Canvas on its parent; the
            // renderer copies the canvas sorting layer and order so the mesh sorts together with
            // that canvas.
            m_kMeshFilter = GetComponent<MeshFilter>();
            m_kMeshRenderer = GetComponent<MeshRenderer>();
            var canvas = transform.parent.GetComponent<Canvas>();
            m_kMeshRenderer.sortingLayerID = canvas.sortingLayerID;
            m_kMeshRenderer.sortingOrder = canvas.sortingOrder;

            // An existing shared mesh is reused; a new one is created and assigned only when the
            // filter has none.
            m_kMesh = m_kMeshFilter.sharedMesh;
            if (m_kMesh == null)
            {
                m_kMesh = new Mesh();
                m_kMeshFilter.sharedMesh = m_kMesh;
            }
        }

        /// <summary>
        /// 释放MeshUI的ID
        /// </summary>
        /// <param name="iMeshUIID"></param>
        public void ReleaseMeshUI(int iMeshUIID)
        {
            // The id becomes reusable only after every fresh id has been handed out, since
            // GetMeshUIID prefers m_iAvailMeshUIGroupIdx.
            m_iAvailMeshUIGroupQue.Enqueue(iMeshUIID);
        }

        /// <summary>
        /// 获取一个可用的mesh ui id
        /// </summary>
        /// <returns></returns>
        public int GetMeshUIID()
        {
            // With an array of length 3, calls return 0, 1, 2, then ids released earlier in the
            // order they were released, and -1 with an error log when none are left.
            int iMeshUIId = -1;
            if (m_iAvailMeshUIGroupIdx < m_kMeshUIGroupList.Length)
            {
                iMeshUIId = m_iAvailMeshUIGroupIdx++;
            }
            else if (m_iAvailMeshUIGroupQue.Count > 0)
            {
                iMeshUIId = m_iAvailMeshUIGroupQue.Dequeue();
            }
            else
            {
                UnityEngine.Debug.LogError("MeshUI 分配失败， 当前使用MeshUI Panel数已达上限");
            }

            return iMeshUIId;
        }

        /// <summary>
        /// 添加一个MeshUI
        /// </summary>
        /// <param name="kPanelId"></param>
        public int AddMeshUI(Transform kUnitRoot, int kResIndx)
        {
            // Refusal order: not ready, job manager over its size, unknown template, no free id;
            // each returns -1, and no id is taken until the template is found.
            if (!IsReady())
            {
                UnityEngine.Debug.LogWarning($"[MeshUIManager] Not ready! State: {m_eInitState}");
                return -1;
            }
            
            if (SingletonMonoBehaviour<MeshUIJobManager>.Instance.IsOverSize())
            {
                return -1;
            }

            if (!m_kPanelTemplate.TryGetValue(kResIndx, out Panel panelPresetData) || panelPresetData == null)
            {
                UnityEngine.Debug.LogError("Can't Find Template "+kResIndx);
                return -1;
            }

            int iMeshUIId = GetMeshUIID();
            if (iMeshUIId < 0)
            {
                return -1;
            }
            // A pooled group keeps whatever fields it had; root, previous position and panel are
            // all overwritten here before the group is stored.
            MeshUIGroup kMeshUIGroup = null;
            if (m_kMeshUIGroupPool.Count > 0)
            {
                kMeshUIGroup = m_kMeshUIGroupPool.Dequeue();
            }
            else
            {
                kMeshUIGroup = new MeshUIGroup();
            }
            kMeshUIGroup.m_kRoot = kUnitRoot;
            kMeshUIGroup.m_kPrePos = kUnitRoot.position;
            kMeshUIGroup.m_kPanel = panelPresetData.BuildNew(iMeshUIId);
            m_kMeshUIGroupList[iMeshUIId] = kMeshUIGroup;

            m_kActivePanelIds.Add(iMeshUIId);

            // A reused id may still have distance and scale history from its previous panel;
            // clearing it makes the first 3D frame compute the scale without hysteresis.
            m_kDistanceMap.Remove(iMeshUIId);
            m_kScaleMap.Remove(iMeshUIId);

            // 如果有可点击的节点， 则推送到可点击对象集合中
            if (kMeshUIGroup.m_kPanel.HasClickableNode())
            {
                RegisterReceiveClick(iMeshUIId);
            }
            return iMeshUIId;
        }

        public void RemoveMeshUI(int iMeshUIId)
        {
            if (iMeshUIId < 0 || iMeshUIId >= m_kMeshUIGroupList.Length)
            {
                UnityEngine.Debug.LogError("RemoveMeshUI Ivalid MeshuiId " + iMeshUIId);
                return;
            }
            // Steps: detach root, release the panel, pool the group, drop it from clicks, free the
            // id, remove it from the active list and clear the slot and hysteresis data.
            MeshUIGroup kMeshUIGroup = m_kMeshUIGroupList[iMeshUIId];
            kMeshUIGroup.m_kRoot = null;
            kMeshUIGroup.m_kPanel.ReleasePanel();
            m_kMeshUIGroupPool.Enqueue(kMeshUIGroup);
            if (kMeshUIGroup.m_kPanel.HasClickableNode())
            {
                UnregisterReceiveClick(iMeshUIId);
            }
            ReleaseMeshUI(iMeshUIId);
            m_kActivePanelIds.Remove(iMeshUIId);
            m_kMeshUIGroupList[iMeshUIId] = null;

            m_kDistanceMap.Remove(iMeshUIId);
            m_kScaleMap.Remove(iMeshUIId);
        }

        public Panel GetPanel(int iMeshUIId)
        {
            if (iMeshUIId < 0 || iMeshUIId >= m_kMeshUIGroupList.Length)
            {
                UnityEngine.Debug.LogError("GetPanel Ivalid MeshuiId " + iMeshUIId);
                return null;
            }
            // The slot is null for an id that was removed or never added.
            return m_kMeshUIGroupList[iMeshUIId].m_kPanel;
        }
        public Graphic GetNode(int iMeshUIId, int iNodeIdx)
        {
            Panel kPanel = GetPanel(iMeshUIId);
            if (kPanel == null)
                return null;

            // The index must be below the node count; otherwise null is returned with a log line.
            if (kPanel.m_kNodeList.Count > iNodeIdx)
            {
                return kPanel.m_kNodeList[iNodeIdx];
            }
            UnityEngine.Debug.Log(string.Format(" MeshUI {0} Can't Find Node With Idx: {1}", iMeshUIId, iNodeIdx));
            return null;
        }

        public Graphic GetNode(Panel kPanel, int iNodeIdx)
        {
            if (kPanel == null)
                return null;

            if (kPanel.m_kNodeList.Count > iNodeIdx)
            {
                return kPanel.m_kNodeList[iNodeIdx];
            }
            UnityEngine.Debug.Log(string.Format(" MeshUI {0} Can't Find Node With Idx: {1}", kPanel.m_iMeshUIId, iNodeIdx));
            return null;
        }

        public void SetPanelRoot(int iMeshUIId, UnityEngine.Transform kTrans)
        {
            if (iMeshUIId < 0 || iMeshUIId >= m_kMeshUIGroupList.Length)
            {
                UnityEngine.Debug.LogError("SetPanelRoot Ivalid MeshuiId " + iMeshUIId);
                return;
            }
            m_kMeshUIGroupList[iMeshUIId].m_kRoot = kTrans;
        }

        public int PanelSortHelper(Panel kPanel1, Panel kPanel2)
        {
            // Negated compare so panels with larger clip-space z come first in the sorted list.
            return -kPanel1.m_kRootScreenPos.z.CompareTo(kPanel2.m_kRootScreenPos.z);
        }

        public Matrix4x4 GetMainCameraVP()
        {
            // Projection times view, so a world point multiplied by this gives clip coordinates.
            return m_kMainCamera.projectionMatrix * m_kMainCamera.worldToCameraMatrix;
        }

        public Vector2 GetHalfScreen()
        {
            return m_kCanvasRect.sizeDelta / 2;
        }

        /// <summary>
        /// 获取完成不到场景相机距离影响的缩放系数
        /// </summary>
        /// <returns></returns>
        public float GetScaleWithCameraDist()
        {
            Vector3 camWorldPos = m_kMainCamera.transform.position;
            Transform lookAtTarget = SingletonMonoBehaviour<LC_WorldManager>.Instance.GetPlayerInFocus();
            // Ratio of half-fov tangents times baseScale over the camera-to-player distance; with
            // fov 25, baseScale 55 and distance 110 the factor is 0.5, and widening the fov
            // shrinks it further.
            return Mathf.Tan(baseFov * Mathf.Deg2Rad * 0.5f) / Mathf.Tan(m_kMainCamera.fieldOfView * Mathf.Deg2Rad * 0.5f) * baseScale / Vector3.Distance(camWorldPos, lookAtTarget.position);
        }

        /// <summary>
        /// Job 更新入口：先收集屏幕内 panel 的绘制数据，再更新当前存活 panel 的位置与缩放
        /// </summary>
        public void UpdateJob()
        {
            // Animation update, culling and job hand-off all wait until loading has finished.
            if (!IsReady()) return;

            // Animation frames are written into the images' draw data before it is gathered.
            SingletonMonoBehaviour<MeshUIAnimManager>.Instance.UpdateLogic();

            var trackTarget = SingletonMonoBehaviour<LC_WorldManager>.Instance.GetPlayerInFocus();
            if (trackTarget == null)
            {
                // With no focused player nothing is drawn, so any previous geometry is cleared
                // instead of left on screen.
                if (m_kMesh.vertexCount > 0)
                    m_kMesh.Clear();
                return;
            }

            m_kDrawPanelList.Clear();

            // 根据与主相机的距离的关系计算整体缩放大小
            var scaleWithCameraDist = GetScaleWithCameraDist();

            var jobMgr = SingletonMonoBehaviour<MeshUIJobManager>.Instance;
            // Panel indices and count filled by the second pass of the preceding call; this first
            // pass packs draw data from them before that pass rewrites them.
            ref var panelDataIdxArr = ref jobMgr.GetPanelDataIdxArray();
            Vector3 wolrdPos;
            int panelDataIdx;
            int drawDataCnt = 0;
            float currentDist = 0f;
            var drawDataIdxArr = jobMgr.GetDrawDataIdxArray();
            if (jobMgr.m_iPanelDataCnt > 0)
            {
                // Each drawn node gets a contiguous block of sprites: nodes with 4, 6 and 3
                // sprites get offsets 0, 4 and 10, and the frame total is 13.
                int spriteOffset = 0;
                for (int iPanelDataIdx = 0; iPanelDataIdx < jobMgr.m_iPanelDataCnt; ++iPanelDataIdx)
                {
                    panelDataIdx = panelDataIdxArr[iPanelDataIdx];
                    ref var panelData = ref jobMgr.GetPanelData(panelDataIdx);
                    // Out-of-range indices are skipped after being logged.
                    if (panelDataIdx >= MeshUIJobManager.MaxPanelCount || panelDataIdx < 0)
                    {
                        UnityEngine.Debug.LogError("PanelDataIsNull:  PanelDataIdx " + panelDataIdx);
                        continue;
                    }
                    if (!panelData.m_bInScreen) continue;

                    var meshUIId = panelData.m_iMeshUIID;
                    if (meshUIId < 0 || meshUIId >= m_kMeshUIGroupList.Length)
                    {
                        UnityEngine.Debug.LogError("Invalid MeshUIId :  " + meshUIId);
                        continue;
                    }

                    var drawGrp = m_kMeshUIGroupList[meshUIId];
                    if (drawGrp == null) continue;

                    var drawNodeList = drawGrp.m_kPanel.m_kDrawNodeList;
                    for (int iNode = 0, iNodeCnt = drawNodeList.Count; iNode < iNodeCnt; ++iNode)
                    {
                        var node = drawNodeList[iNode];
                        // A return of -1 from PrepareDrawData means the node has nothing to draw
                        // this frame.
                        if (node.PrepareDrawData() == -1) continue;

                        ref var drawData = ref jobMgr.GetDrawData(node.m_iDrawDataIdx);
                        // A node whose sprites would run past the job's vertex arrays is left
                        // out of this frame.
                        if (spriteOffset + drawData.m_iSpriteCount > MeshUIJobManager.MaxSpriteCount) continue;
                        // The node's draw data records which panel entry it belongs to and where
                        // its sprites start in the shared arrays.
                        drawData.m_iPanelDataId = panelDataIdx;
                        drawData.m_iSpriteOffset = spriteOffset;
                        spriteOffset += drawData.m_iSpriteCount;
                        drawDataIdxArr[drawDataCnt++] = node.m_iDrawDataIdx;
                    }
                }
                // Only nodes that passed every check are counted, so both totals describe exactly
                // the entries written to drawDataIdxArr.
                jobMgr.m_iSpriteCnt = spriteOffset;
                jobMgr.m_iDrawDataCnt = drawDataCnt;
            }
            else
            {
                // With no panel entries, the previous frame's geometry is cleared and no draw data
                // is reported.
                jobMgr.m_iDrawDataCnt = 0;
                if (m_kMesh.vertexCount > 0)
                    m_kMesh.Clear();
            }

            int iPanelDataCnt = 0;
            for (int i = 0, size = m_kActivePanelIds.Count; i < size; ++i)
            {
                var panelId = m_kActivePanelIds[i];

                var grp = m_kMeshUIGroupList[panelId];
                var panel = grp.m_kPanel;
                // Panels without job data or inactive ones are skipped and so vanish from the
                // panel list for the next gather pass.
                if (panel.m_iPanelDataIdx < 0 || !panel.m_bActive) continue;

                // A destroyed or detached root leaves the panel at the last known position.
                if (grp.m_kRoot == null)
                {
                    wolrdPos = grp.m_kPrePos;
                }
                else
                {
                    wolrdPos = grp.m_kRoot.position;
                    grp.m_kPrePos = wolrdPos;
                }

                panelDataIdx = panel.m_iPanelDataIdx;
                ref var tempPanelData = ref jobMgr.GetPanelData(panelDataIdx);
                tempPanelData.m_kWorldPos = wolrdPos;

                // 3D 场景下超出最大显示距离的 panel 不再参与绘制
                if (m_bIs3DScene)
                {
                    // Only the x and z difference counts, so height between the player and the
                    // panel does not affect culling or scale.
                    var revWP = trackTarget.position - wolrdPos;
                    currentDist = Mathf.Sqrt(revWP.x * revWP.x + revWP.z * revWP.z);
                    if (currentDist > m_kHud3DDistanceConfig.maxDisplayDist)
                    {
                        // Dropping the history means a panel that comes back into range starts
                        // without hysteresis.
                        m_kDistanceMap.Remove(tempPanelData.m_iMeshUIID);
                        m_kScaleMap.Remove(tempPanelData.m_iMeshUIID);
                        tempPanelData.m_bInScreen = false;
                        continue;
                    }
                }
                // Only panels that survive culling are listed, which decides what the next call's
                // gather pass reads.
                panelDataIdxArr[iPanelDataCnt++] = panelDataIdx;

                if (tempPanelData.m_bInScreen)
                {
                    if (m_bIs3DScene)
                    {
                        // The factor is 0 at the player and 1 at maxDisplayDist: with max 30 and
                        // distance 15 the panel gets the midpoint of scaleMax and scaleMin.
                        var dest = Mathf.Lerp(m_kHud3DDistanceConfig.scaleMax, m_kHud3DDistanceConfig.scaleMin, currentDist / m_kHud3DDistanceConfig.maxDisplayDist);
                        var can = scaleWithCameraDist * dest;

                        // 距离与相机缩放同向变化时沿用上一次的缩放系数
                        if (m_kScaleMap.TryGetValue(tempPanelData.m_iMeshUIID, out var preScale))
                        {
                            var prevDist = m_kDistanceMap[tempPanelData.m_iMeshUIID];
                            // Example: distance going 10 to 12 while the camera factor goes 1.0 to
                            // 1.1 uses 1.0 * dest, so only the distance term changes the scale.
                            if ((currentDist > prevDist && scaleWithCameraDist > preScale)
                                || (currentDist < prevDist && scaleWithCameraDist < preScale))
                            {
                                can = preScale * dest;
                            }
                        }
                        // The new camera factor is stored even when the old one was used, so the
                        // next frame compares against it.
                        m_kDistanceMap[tempPanelData.m_iMeshUIID] = currentDist;
                        m_kScaleMap[tempPanelData.m_iMeshUIID] = scaleWithCameraDist;
                        tempPanelData.m_kScale = Vector2.one * Mathf.Clamp(can, m_kHud3DDistanceConfig.scaleMin, m_kHud3DDistanceConfig.scaleMax);
                    }
                    else
                    {
                        // In 2D the camera factor is clamped to the panel's own range instead of
                        // the shared 3D limits.
                        tempPanelData.m_kScale = Vector2.one * Mathf.Clamp(scaleWithCameraDist, panel.m_kScaleRange.x, panel.m_kScaleRange.y);
                    }
                    panel.UpdateLayout();
                }
            }
            // Culled and skipped panels are left out of this count.
            jobMgr.m_iPanelDataCnt = iPanelDataCnt;

            jobMgr.OnDraw();
        }

        public void FinishJob()
        {
            if (!IsReady()) return;
            // Writes what the job manager produced after UpdateJob's OnDraw into the shared mesh.
            SingletonMonoBehaviour<MeshUIJobManager>.Instance.FinishDraw(m_kMesh);
        }

        /// <summary>
        /// 计算mesh 顶点数据
        /// </summary>
        public void UpdateLogic()
        {
            using (var disposable = VertexHelper.GetAutoReleaseMeshBuffer())
            {
                var kMeshBuffer = disposable.target;

                m_kDrawPanelList.Clear();

                Dictionary<int, MeshUIGroup>.ValueCollection values = m_kMeshUIMap.Values;
                // Refreshes the matrix WorldToClipPos reads, so that call is valid only after this
                // line in the same frame.
                MainCameraVP = m_kMainCamera.projectionMatrix * m_kMainCamera.worldToCameraMatrix;
                Vector2 rtHalf = m_kCanvasRect.sizeDelta / 2;

                var trackTarget = SingletonMonoBehaviour<LC_WorldManager>.Instance.GetPlayerInFocus();
                if (trackTarget == null)
                {
                    if (m_kMesh.vertexCount > 0)
                        m_kMesh.Clear();
                    return;
                }

                // 根据与主相机的距离的关系计算整体缩放大小
                var scaleWithCameraDist = GetScaleWithCameraDist();

                Vector3 wolrdPos;
                foreach (var grp in values)
                {
                    if (grp.m_kRoot == null)
                    {
                        wolrdPos = grp.m_kPrePos;
                    }
                    else
                    {
                        wolrdPos = grp.m_kRoot.position;
                        grp.m_kPrePos = wolrdPos;
                    }
                    Panel panel = grp.m_kPanel;
                    if (!panel.m_bActive) continue;

                    var clipSpacePos = WorldToClipPos(wolrdPos);
                    if (Mathf.Abs(clipSpacePos.x) > ClipBorder || Mathf.Abs(clipSpacePos.y) > ClipBorder)
                    {
                        panel.m_bInScreen = false;
                        continue;
                    }
                    panel.m_bInScreen = true;

                    // Turns normalized clip coordinates into canvas units measured from the canvas
                    // centre, e.g. x 0.5 on a 1920-wide canvas becomes 480.
                    clipSpacePos.x *= rtHalf.x;
                    clipSpacePos.y *= rtHalf.y;

                    if ((panel.m_kRootScreenPos - clipSpacePos).sqrMagnitude >= PosStep)
                    {
                        panel.m_kRootScreenPos = clipSpacePos;
                    }

                    panel.m_kScale = Vector2.one * Mathf.Clamp(scaleWithCameraDist, panel.m_kScaleRange.x, panel.m_kScaleRange.y);
                    m_kDrawPanelList.Add(panel);
                }
                // Larger z first, so panels with smaller z are built into the buffer last.
                m_kDrawPanelList.Sort(new Comparison<Panel>(PanelSortHelper));

                foreach (Panel panel in m_kDrawPanelList)
                {
                    panel.ChangeScale();
                    panel.UpdateLayout();

                    panel.BuildMesh(kMeshBuffer);
                }
                m_kMesh.Clear();

                VertexHelper.FillMesh(kMeshBuffer, m_kMesh);

                if (m_kFontHelper.m_bRebuildFont)
                {
                    m_kFontHelper.m_bRebuildFont = false;
                }
            }
               
        }

        public Vector3 WorldToClipPos(Vector3 kInPos)
        {
            var kVP = MainCameraVP;
            m_kTempPos.Set(kInPos.x, kInPos.y, kInPos.z, 1);
            var clipPos = kVP * m_kTempPos;
            // A zero w would divide by zero; the point is then treated as the screen centre.
            if (clipPos.w == 0)
            {
                return Vector3.zero;
            }
            else
            {
                clipPos /= clipPos.w;
                // The w component is dropped in the conversion to Vector3 after the divide.
                return clipPos;
            }
        }

        /// <summary>
		/// 注册一个可点击的Panel到列表
		/// </summary>
		/// <param name="iMeshUIId"></param>
        public void RegisterReceiveClick(int iMeshUIId)
        {
            m_kClickablePanelList.AddLast(iMeshUIId);
        }

        /// <summary>
        /// 从可接受点击的Panel的列表中反注册
        /// </summary>
        /// <param name="iMeshUIId"></param>
        public void UnregisterReceiveClick(int iMeshUIId)
        {
            m_kClickablePanelList.Remove(iMeshUIId);
        }

        /// <summary>
		/// 点击的事件通知，用于处理MeshUI的点击事件响应
		/// </summary>
		/// <param name="kScreenPos"></param>
		/// <returns>true：需要将点击的响应停止传播下去；false：继续传播</returns>
		public bool OnClick(Vector3 kScreenPos)
        {
            // Returning false right away lets the click pass on when no panel can be clicked.
            int idxCount = m_kClickablePanelList.Count;
            if (idxCount == 0) return false;

            var clicablePanelList = new List<Panel>(idxCount);
            Vector2 kCanvasSize = m_kCanvasRect.sizeDelta;
            // Screen pixels are scaled into canvas units except at exactly 1920 by 1080, where
            // they are used as they are.
            if (Screen.width != 1920 || Screen.height != 1080)
            {
                kScreenPos.x *= kCanvasSize.x / Screen.width;
                kScreenPos.y *= kCanvasSize.y / Screen.height;
            }

            // Same margin as culling: half the canvas scaled by ClipBorder.
            Vector2 visibleArea = kCanvasSize / 2 * MeshUIManager.ClipBorder;
            var clickInCanvasPos = (Vector2)kScreenPos;
            // Shifts the origin to the canvas centre to match the root positions set by the draw
            // passes.
            clickInCanvasPos -= kCanvasSize / 2;

            foreach (int panelId in m_kClickablePanelList)
            {
                if (panelId < 0 || panelId >= m_kMeshUIGroupList.Length) continue;
                var kGroup = m_kMeshUIGroupList[panelId];
                if (kGroup == null) continue;

                Panel panel = kGroup.m_kPanel;
                if (!panel.IsPanelInScreen(visibleArea)) continue;

                clicablePanelList.Add(panel);
            }
            clicablePanelList.Sort(PanelSortHelper);

            // Walked from the end, so the panel with the smallest z is tested first and the first
            // hit stops the search.
            for (int i = clicablePanelList.Count - 1; i >= 0; i--)
            {
                var panel = clicablePanelList[i];
                int nodeId = panel.OnClick(clickInCanvasPos);
                if (nodeId != -1) // 点击落在可触控区域内
                {
                    DispatchClickEvent(panel.m_iMeshUIId, nodeId);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces any earlier handler; DispatchClickEvent does nothing while it is null.
        /// </summary>
        public void SetDispatchClickFun(Action<int, int> kLuaFun) { DispatchClickFun = kLuaFun; }
        void DispatchClickEvent(int iMeshUIId, int iNodeId)
        {
            if (DispatchClickFun != null)
            {
                DispatchClickFun(iMeshUIId, iNodeId);
            }
        }

        // 动态图集相关
        private static StringBuilder StrBuilder = new StringBuilder();
        static int DynamicAtlasCount = 0;

        #region 配置与资产加载

        /// <summary>
        /// 开始加载配置资产
        /// </summary>
        private void StartLoadConfig()
        {
            SetInitState(InitState.LoadingAssets);
            
            // The callback either continues loading or marks Failed; state stays LoadingAssets
            // until one of them runs.
            UT_ResourceLoadManager.Instance.BaseLoadUObject(CONFIG_PATH, 7, new Action<UnityEngine.Object>((obj) =>
            {
                m_kConfig = obj as MeshUIConfig;
                if (m_kConfig)
                {
                    StartLoadAssets();
                }
                else
                {
                    SetInitState(InitState.Failed);
                    UnityEngine.Debug.LogError("[MeshUIManager] Config load failed: MeshUIConfig.asset is Null");
                }
            }));
        }

        /// <summary>
        /// 开始加载所有资产
        /// </summary>
        private void StartLoadAssets()
        {
            // One background texture plus one per configured prefab; with no prefabs the
            // background alone completes loading.
            m_iTotalAssetCount = 1 + m_kConfig.prefabs.Count; // 背景tex + prefabs
            m_iLoadedAssetCount = 0;
            m_kLoadedPrefabIndices.Clear();
            m_kCachedPrefabs.Clear();
            
            // 加载背景texture
            LoadBackgroundTexture();
            
            // 加载所有prefabs
            LoadPrefabs();
        }

        /// <summary>
        /// 加载背景texture
        /// </summary>
        private void LoadBackgroundTexture()
        {
            var loader = CoreSetting.m_kResourceLoader;
            loader.LoadUObjectToID(m_kConfig.transparentBgPath, (objId) =>
            {
                var sprite = loader.GetIDObject(objId) as Sprite;
                if (sprite)
                {
                    kBGTexture = sprite.texture;
                        // Counts toward m_iTotalAssetCount; the last callback to arrive triggers
                        // OnLoadAssetsComplete.
                        OnAssetLoaded();
                }
                else
                {
                    OnLoadFailed("Failed to load background texture: " + m_kConfig.transparentBgPath);
                }
            });
        }

        /// <summary>
        /// 加载所有prefabs
        /// </summary>
        private void LoadPrefabs()
        {
            var loader = CoreSetting.m_kResourceLoader;

            foreach (var prefabConfig in m_kConfig.prefabs)
            {
                // Copied into locals so each callback captures its own prefab's values.
                int index = prefabConfig.index;
                string path = prefabConfig.path;
                string displayName = prefabConfig.displayName;
            
                loader.LoadUObjectToID(path, (objId) =>
                {
                    var targetGo = loader.GetIDObject(objId) as GameObject;
                    var prefab = targetGo?.GetComponent<HUDPrefabScriptPanel>();
                    if (prefab)
                    {
                        // 缓存PrefabScript，不在加载回调中执行Build
                        m_kCachedPrefabs.Add(new PrefabCacheItem
                        {
                            index = index,
                            prefabScript = prefab,
                            path = path,
                            displayName = displayName
                        });
                        m_kLoadedPrefabIndices.Add(index);
                        OnAssetLoaded();
                    }
                    else
                    {
                        OnLoadFailed("Prefab missing HUDPrefabScriptPanel: " + path);
                    }
                });
            }
        }

        /// <summary>
        /// 资产加载完成回调
        /// </summary>
        private void OnAssetLoaded()
        {
            // After any failure, later callbacks no longer count, so completion can never run.
            if (m_eInitState == InitState.Failed) return;
            
            m_iLoadedAssetCount++;
            if (m_iLoadedAssetCount >= m_iTotalAssetCount)
            {
                OnLoadAssetsComplete();
            }
        }

        /// <summary>
        /// 所有资产加载完成
        /// </summary>
        private void OnLoadAssetsComplete()
        {
            // Mesh, atlas and font come before the animation and job managers, and templates are
            // built only once all of them exist.
            InitMesh();
            InitAtlas();
            m_kFontHelper.InitFont(m_kMeshRenderer);
            // The animation frames go into the atlas, so the animations load once it exists.
            SingletonMonoBehaviour<MeshUIAnimManager>.Instance.Init();
            
            // 初始化MeshUIJobManager
            SingletonMonoBehaviour<MeshUIJobManager>.Instance.Init();
            
            // 执行所有缓存的Prefab Build
            foreach (var cacheItem in m_kCachedPrefabs)
            {
                // Build runs here rather than in the load callbacks so that every panel is built
                // after the atlas and font are ready.
                cacheItem.prefabScript.Build(null);
                m_kPanelTemplate[cacheItem.index] = cacheItem.prefabScript.m_kPanel;
                cacheItem.prefabScript.m_kPanel.m_kPanelName = cacheItem.path;
            }
            m_kCachedPrefabs.Clear();
            
            // 标记为Ready
            m_eInitState = InitState.Ready;
        }

        /// <summary>
        /// 加载失败
        /// </summary>
        private void OnLoadFailed(string reason)
        {
            SetInitState(InitState.Failed);
            // Cached prefabs are discarded, so a failed load leaves no templates behind.
            m_kCachedPrefabs.Clear();
            m_kLoadedPrefabIndices.Clear();
            UnityEngine.Debug.LogError($"[MeshUIManager] Load failed: {reason}");
        }

        #endregion
    }
}
