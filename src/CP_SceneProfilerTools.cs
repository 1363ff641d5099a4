/*
 * Runs an automated camera sweep over a list of scenes for profiling. After a five-second wait it
 * reads comma-separated scene names from StreamingAssets into a queue, and Update loads each one
 * through the resource loader and then loads it once more with a shorter camera distance. When a
 * scene whose name starts with "sc" loads, its XZ extent is split into columns 20 units apart, and
 * LateUpdate moves the camera target along each column in turn. The bLoadingScene and nRetryCount
 * fields let Update and LateUpdate hand control back and forth, and the target position is also
 * given to the world-streaming proxy as the view position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Cinemachine;
using HappyEngine.Base;
using HLQS;
using HappyEngine.Runtime.NewRuntimeSystem;
using Unity.Mathematics;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;
using HappyEngine;
using HappyEngine.WorldStream.WorldStreamTool.Refactor;
using HedgehogTeam.EasyTouch;

public class CP_SceneProfilerTools : MonoBehaviour 
{
    /// <summary>
    /// Scene names still to test, filled by LoadTestScenes and drained by Update.
    /// </summary>
    Queue<string> testScenes = new();
    string curScene = "";
    /// <summary>
    /// Scene extent on the ground plane: x holds world X and y holds world Z.
    /// </summary>
    Vector2 maxBounds = new Vector2(0, 0);
    Vector2 minBounds = new Vector2(0, 0);
    #region Test
    public TMPro.TMP_InputField m_kMapName;
    public Transform m_kTarget;
    public Camera m_camera;
    LevelStreaming levelStreaming;
    /// <summary>
    /// While true, LateUpdate moves the target; clearing it at the end of a sweep also clears
    /// bLoadingScene.
    /// </summary>
    bool bTest = false;
    /// <summary>
    /// Seconds since the sweep started, compared with the start times in t and with nLastTestTime.
    /// </summary>
    float nTestTime = 0;
    float nLastTestTime = 0;
    /// <summary>
    /// Seconds spent on one column, which is the scene depth divided by 20, so the target moves 20
    /// units per second along Z.
    /// </summary>
    float nTestTime_1 = 0;
    /// <summary>
    /// Matches bounds entry by entry: the start time of each column.
    /// </summary>
    private List<float> t = new();
    /// <summary>
    /// Each entry is a column segment: (x, z) of the start point in x,y and (x, z) of the end point
    /// in z,w.
    /// </summary>
    private List<Vector4> bounds = new();
    string CameraPoints = "";
    private GUIStyle style;
    private Vector4 curTestBounds;
    private float nCurTestTime;
    const string TestFilePath = "UwaTestScene.txt";
    #endregion
    
    Cinemachine.CinemachineVirtualCamera m_kMapCamera;
    Cinemachine.CinemachineFramingTransposer m_kCineTransposer;

    private static GameMain _Instance;
    private int nSceneIndex;
    private int nRetryCount;
    private bool bLoadingScene;
    /// <summary>
    /// Handle from LoadUObjectAsync; -1 means no scene is held.
    /// </summary>
    private long nCurSceneLoadID = -1;
    /// <summary>
    /// Camera distances given to the framing transposer: the first load of a scene uses
    /// nTestRenderDistance and the repeat load uses nRetryRenderDistance.
    /// </summary>
    private int nRetryRenderDistance = 30;
    private int nTestRenderDistance = 55;
    private Obf_Zb profilerData = new Obf_Zb();

    /// <summary>
    /// Fires after SetActiveScene in SceneManager_sceneLoaded, so memory from the previous test
    /// scene is freed before the sweep starts.
    /// </summary>
    private void SceneManager_activeSceneChanged(Scene a, Scene b)
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();

        Debug.Log(a.name);
    }

    /// <summary>
    /// 从StreamingAssets读取测试场景列表
    /// </summary>
    IEnumerator LoadTestScenes()
    {
        Debug.Log("Start Load File");
        string path = Path.Combine(Application.streamingAssetsPath, TestFilePath);
        UnityWebRequest request = UnityWebRequest.Get(path);
        yield return request.SendWebRequest();

        if (request.result == UnityWebRequest.Result.Success)
        {
            string text = request.downloadHandler.text;
            foreach (string scene in text.Split(','))
            {
                testScenes.Enqueue(scene);
            }

            Debug.Log("UwaTest Message: Loaded UwaTestScene.txt Success: " + text);
        }
        else
        {
            Debug.LogError("UwaTest Message: Load UwaTestScene.txt Error: " + request.error);
        }
    }

    [Tooltip("Debug模式")]
    public bool m_bDebugModel = false;

    [Tooltip("开启日志")]
    public bool m_bEnableLog = false;

    [Tooltip("自动保存Log文件")]
    public bool m_bSaveLog = false;

    [Tooltip("GM开关")]
    public bool m_bGameManager = true;

    [Tooltip("测试场景")]
    public bool m_bTestScence = false;

    [Tooltip("资源架子啊记录")]
    public bool m_bRecordAssetLoad = false;

    [Tooltip("资源加载配置")]
    public AssetLoadingSetting m_AssetSetting;

    [SerializeField] private GameObject SplashScreen;
    [SerializeField] private GameObject m_versionPanel;
    [SerializeField] private TextMeshProUGUI releaseVer;
    [SerializeField] private TextMeshProUGUI resVer;
    [SerializeField] private TextMeshProUGUI m_updateStage;

    #region 
    CoroutineHandler _coroutineHandler;
    private VersionUpdateSystem _updateSystem;
    #endregion

    /// <summary>
    /// Returns the cached GameMain and searches the scene for one only while the cache is null.
    /// </summary>
    public static GameMain Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<GameMain>();
            }

            return _Instance;
        }
    }

    private void Awake()
    {
        // Keeps the tool and its coroutines alive while test scenes are loaded.
        DontDestroyOnLoad(gameObject);
        Application.runInBackground = true;

        Application.lowMemory += OnLowMemory;
        ApplyOtherReference();
    }

    private void ApplyOtherReference()
    {
        WS_WorldStreamProxy.InstallResMgr();
        WS_WorldStreamProxy.Init();
    }

    private void InitBase()
    {
        Singleton<NewResourceManager>.Instance.Init();

        SingletonMonoBehaviour<LC_WorldManager>.Instance.Init();

        SingletonMonoBehaviour<InputSystemManager>.Instance.Initialize();

        SingletonMonoBehaviour<UT_PrefabPoolManager>.Instance.Init();
    }

    private void LinkCoreSettingRef()
    {
        CoreSetting.m_kResourceLoader = UT_ResourceLoadManager.Instance;
        if (SingletonMonoBehaviour<LC_WorldManager>.Instance)
        {
            CoreSetting.m_kPoolNode = SingletonMonoBehaviour<LC_WorldManager>.Instance.m_kPoolNode;
        }
    }
    private void Init()
    {
        // Removing each handler before adding it means a second Init call does not register it
        // twice.
        SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
        SceneManager.sceneLoaded += SceneManager_sceneLoaded;
        SceneManager.activeSceneChanged -= SceneManager_activeSceneChanged;
        SceneManager.activeSceneChanged += SceneManager_activeSceneChanged;
        m_kMapName.onEndEdit.AddListener(CameraTest);
    }



    /// <summary>
    /// 切换到测试场景
    /// </summary>
    void CameraTest(string sceneName)
    {
        if (nCurSceneLoadID != -1)
        {
            UT_ResourceLoadManager.Instance.UnLoadUObjectByID(nCurSceneLoadID);
            nCurSceneLoadID = -1;
        }

        sceneName = sceneName.Trim().ToLower();
        if (sceneName.IsNullOrEmpty())
        {
            bLoadingScene = false;
            return;
        }

        curScene = sceneName;
        Debug.LogError("SceneTest StartLoadScene " + sceneName);
        nCurSceneLoadID = UT_ResourceLoadManager.Instance.LoadUObjectAsync(sceneName + ".unity", (obj) =>
        {
            Debug.LogError("SceneTest EndLoadScene " + sceneName + " " + obj.ToString());
        });

        if (nCurSceneLoadID == -1)
            bLoadingScene = false;
    }

    /// <summary>
    /// Keeps the first LevelStreaming found on a root object, or null if there is none, for
    /// FindMaxMinBounds and the bounds check.
    /// </summary>
    private void FindLevelStreaming(Scene s)
    {
        levelStreaming = null;
        foreach (GameObject obj in s.GetRootGameObjects())
        {
            LevelStreaming ls = obj.GetComponent<LevelStreaming>();
            if (ls != null)
            {
                levelStreaming = ls;
                break;
            }
        }
    }
    /// <summary>
    /// Order of preference: LevelStreaming scene bounds, then the ground meshes under the first
    /// root's "_Ground" child that are on the ground layer, then Terrain size plus position, and
    /// last the combined bounds of every MeshRenderer when maxBounds.x is still 0.
    /// </summary>
    void FindMaxMinBounds(Scene s)
    {
        if (levelStreaming)
        {
            Bounds bounds = levelStreaming.customData.SceneBounds;
            minBounds = new Vector2(bounds.min.x, bounds.min.z);
            maxBounds = new Vector2(bounds.max.x, bounds.max.z);
        }
        else
        {
            foreach (GameObject obj in s.GetRootGameObjects())
            {
                Transform ground = obj.transform.Find("_Ground");
                if (ground != null)
                {
                    List<Vector3> points = new List<Vector3>();
                    for (int i = 0; i < ground.childCount; i++)
                    {
                        Transform child = ground.GetChild(i);
                        if (child.gameObject.layer != UT_Layer.ID_GROUND)
                            continue;
                    

                        MeshFilter filter = child.GetComponent<MeshFilter>();
                        points.Clear();

                        Vector3 childPos = child.transform.position;

                        // Adds mesh-local bounds to the child position, so the child's rotation
                        // and scale are not applied.
                        Vector3 max = filter.sharedMesh.bounds.max + childPos;
                        Vector3 min = filter.sharedMesh.bounds.min + childPos;

                        if (max.x > maxBounds.x)
                        {
                            maxBounds.x = max.x;
                        }

                        if (max.z > maxBounds.y)
                        {
                            maxBounds.y = max.z;
                        }
                    }

                    break;
                }
            }

            Terrain terrain = FindObjectOfType<Terrain>();
            if (terrain)
            {
                Bounds b = terrain.terrainData.bounds;
                maxBounds = new Vector2(b.size.x + terrain.transform.position.x, b.size.z + terrain.transform.position.z);
            }

            if (levelStreaming)
            {
                maxBounds = new Vector2(levelStreaming.WorldBounds.max.x, levelStreaming.WorldBounds.max.z);
                minBounds = new Vector2(levelStreaming.WorldBounds.min.x, levelStreaming.WorldBounds.min.z);
            }

            if (maxBounds.x == 0)
            {
                MeshRenderer[] objs = FindObjectsOfType<MeshRenderer>();

                Bounds bounds = objs[0].bounds;

                foreach (var obj in objs)
                {
                    if (obj != null)
                    {
                        bounds.Encapsulate(obj.bounds);
                    }
                }

                maxBounds = new Vector2(bounds.max.x, bounds.max.z);
            }
        }
    }
    /// <summary>
    /// Example: min (0,0) and max (100,60) give nTestTime_1 = 3 and num = 5. The loop adds columns
    /// at x = 20, 40, 60, 80 with start times 0, 3, 6, 9, and the sweep ends at 15 seconds.
    /// </summary>
    void Start_CamMoveTest(Scene s)
    {
        CameraPoints = s.name;
        bTest = true;
        nTestTime_1 = (maxBounds.y - minBounds.y) / 20.0f;
        int num = (int)math.ceil((maxBounds.x - minBounds.x) / 20.0f);
        nTestTime = 0;
        for (int i = 1; i < num; i++)
        {
            t.Add(nTestTime_1 * (i - 1));
            bounds.Add(new Vector4(i * 20.0f + minBounds.x, minBounds.y, i * 20.0f + minBounds.x, maxBounds.y));
        }

        nLastTestTime = num * nTestTime_1;

        Debug.Log(String.Format("SceneName: {0}, ProfilerTime: {1}", curScene, nLastTestTime));
    }

    void Reg()
    {
        // World streaming then loads content around the swept target rather than the real camera.
        WS_WorldStreamProxy.CustomViewPositionFunc = GetCameraPosition;
    }

    void SceneManager_sceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        Debug.Log($"{typeof(CP_SceneProfilerTools).Name}.SceneManager_sceneLoaded  {arg0.name} {arg1}");
        // Making the loaded scene active also raises activeSceneChanged.
        SceneManager.SetActiveScene(arg0);
        FindLevelStreaming(arg0);
        Reg();

        t.Clear();
        bounds.Clear();
        // Zeroed so the growth checks in FindMaxMinBounds and its maxBounds.x == 0 fallback start
        // over for each scene.
        maxBounds = Vector2.zero;
        
        // Only scenes whose names start with "sc" start a sweep, and only a sweep clears
        // bLoadingScene after a successful load.
        if (arg0.name.ToLower().StartsWith("sc"))
        {
            FindMaxMinBounds(arg0);
            Debug.LogError(String.Format("SceneMax: {0} Min: {1}", maxBounds, minBounds));
            Start_CamMoveTest(arg0);
        }
    }

    void Start()
    {
        StartCoroutine(InitScene());
    }

    /// <summary>
    /// Places the virtual camera 55 units back, tilts the target 60 degrees down, and adds a cube
    /// at the target as a visible marker. It must run before SetRenderDistance can take effect,
    /// because that needs m_kCineTransposer.
    /// </summary>
    void CreateDefaultCamera()
    {
        m_kMapCamera = m_kTarget.GetComponentInChildren<Cinemachine.CinemachineVirtualCamera>();
        m_kMapCamera.m_Lens.FieldOfView = 25;
        m_kCineTransposer = m_kMapCamera.GetCinemachineComponent<Cinemachine.CinemachineFramingTransposer>();
        m_kMapCamera.transform.localPosition = new Vector3(0, 0, -55);
        m_kMapCamera.transform.localRotation = Quaternion.identity;

        GameObject cubeCenter = GameObject.CreatePrimitive(PrimitiveType.Cube);
        m_kTarget.transform.localRotation = Quaternion.Euler(60, 0, 0);
        cubeCenter.transform.parent = m_kTarget;
        cubeCenter.transform.localPosition = new Vector3(0, 0, 0);
    }

    void SetRenderDistance(int distance)
    {
        if (m_kCineTransposer != null)
        {
            m_kCineTransposer.m_CameraDistance = distance;
        }
    }

    IEnumerator InitScene()
    {
        Debug.Log("Start scene test");
        /* 测试地图之前 先把Canvas关闭 */
        GameObject find = GameObject.Find("Canvas");
        find?.SetActive(false);

        /* 注册场景切换回调 开启测试相机 */
        Init();
        CreateDefaultCamera();

        /* 等5s */
        yield return new WaitForSeconds(5);
        UpdateReady();

        yield return null;
    }

    private void OnGUI()
    {
        if (style == null)
        {
            // Created on the first call and then reused on every later call.
            style = new GUIStyle { fontSize = 48 };
            style.normal.textColor = Color.white;
        }

        GUI.Label(new Rect(0, Screen.height - 100, 100, 1000), CameraPoints, style);
    }

    /// <summary>
    /// Each queued scene is loaded twice: first at the test distance with nRetryCount set to 1,
    /// then on the next idle frame again at the retry distance, after which the count is back to 0
    /// and the next scene is dequeued. The queue stays empty until UpdateReady runs, so nothing
    /// happens during the five-second wait.
    /// </summary>
    private void Update()
    {
        if (!bLoadingScene)
        {
            if (testScenes.Count > 0 && nRetryCount <= 0)
            {
                bLoadingScene = true;
                Debug.Log("Find test scene " + curScene);
                SetRenderDistance(nTestRenderDistance);
                CameraTest(testScenes.Dequeue());
                nRetryCount = 1;
                return;
            }

            if (nRetryCount > 0)
            {
                bLoadingScene = true;
                SetRenderDistance(nRetryRenderDistance);
                CameraTest(curScene);
                nRetryCount--;
            }
        }
    }

    private void LateUpdate()
    {
        if (bTest)
        {
            nTestTime += Time.deltaTime;
            nCurTestTime += Time.deltaTime;
            // Switches to the next column once its start time is reached and restarts the
            // per-column timer.
            if (t.Count > 0 && t[0] <= nTestTime)
            {
                curTestBounds = bounds[0];
                t.RemoveAt(0);
                bounds.RemoveAt(0);
                nCurTestTime = 0;
            }

            Vector3 pos = m_kTarget.transform.position;
            // Vector3.Lerp clamps its factor to 0..1, so the target stops at the column end until
            // the next column begins.
            m_kTarget.transform.position = Vector3.Lerp(
                new Vector3(curTestBounds.x, pos.y, curTestBounds.y),
                new Vector3(curTestBounds.z, pos.y, curTestBounds.w),
                nCurTestTime / nTestTime_1);

            if (nTestTime >= nLastTestTime)
            {
                bTest = false;
                Debug.Log("Scene test end " + curScene);
                bLoadingScene = false;
            }

            Vector3 euler = m_kTarget.GetChild(0).transform.localEulerAngles;
            euler.y += 90f * Time.deltaTime;

            RaycastHit hit;
            // Casts from 200 units above the target, down as far as 1000 units, against the Ground
            // layer, and sets the target's height to the hit point.
            if (Physics.Raycast(m_kTarget.transform.position + Vector3.up * 200f, Vector3.down, out hit, 1000f, LayerMask.GetMask("Ground")))
            {
                Vector3 targetPos = m_kTarget.transform.position;
                m_kTarget.transform.position = new Vector3(targetPos.x, hit.point.y, targetPos.z);
            }
        }
    }

    /// <summary>
    /// 更新ok
    /// </summary>
    void UpdateReady()
    {
        Debug.Log("UpdateReady");
        m_camera.enabled = true;
        resVer.text = GameVersionProxy.LocalVersion();

        // Reading the scene list here starts the Update loop.
        StartCoroutine(LoadTestScenes());
    }

    protected Action<bool> _applicationOnPause;
    protected Action<bool> _applicationOnFocus;
    protected Action _applicationOnQuit;
    protected Action _applicationOnLowMemory;

    private void OnApplicationPause(bool bPause)
    {
        // Reads the Lua global function once the Lua environment exists and caches it. If there is
        // no environment yet, it returns and tries again on the next event.
        if (_applicationOnPause is null)
        {
            XLua.LuaEnv ob = SingletonMonoBehaviour<LA_LuaManager>.Instance.GetLuaEnv();
            if (ob == null)
            {
                return;
            }
            _applicationOnPause =  ob.Global.Get<Action<bool>>("OnApplicationPause");
        }
        if (_applicationOnPause != null)
        {
            _applicationOnPause.Invoke(bPause);
        }
    }

    private void OnApplicationFocus(bool bFocus)
    {
        if (_applicationOnFocus is null)
        {
            XLua.LuaEnv ob = SingletonMonoBehaviour<LA_LuaManager>.Instance.GetLuaEnv();
            if (ob == null)
            {
                return;
            }
            _applicationOnFocus = ob.Global.Get<Action<bool>>("OnApplicationFocus");
        }
        if (_applicationOnFocus != null)
        {
            _applicationOnFocus.Invoke(bFocus);
        }

        // Not reached when the Lua environment is missing, because of the early return above.
        EasyTouch.Obf_IEC(bFocus);
    }



    public static event Action<Font> OnFontTextureRebuild;

    static void OnFontRebuild(Font font)
    {
        if (OnFontTextureRebuild != null)
        {
            OnFontTextureRebuild.Invoke(font);
        }
    }


    private void OnLowMemory()
    {
    }



    public void RegisterCallback()
    {
    }

    public void UnRegisterCallback()
    {
    }


    void OnDisableBehaviour()
    {
        Singleton<HLQS.QS_ProfilerRecord>.Instance.Clear();

        Font.textureRebuilt -= OnFontRebuild;
        Application.lowMemory -= OnLowMemory;

        // Clearing the cached Lua delegates makes the pause and focus handlers read them from Lua
        // again next time.
        _applicationOnPause = null;
        _applicationOnFocus = null;
    }

    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
        SceneManager.activeSceneChanged -= SceneManager_activeSceneChanged;

        HappyEngine.GS_Debug.UnregisterLogMessageReceive();

        GC.Collect();
        // Passing true also unloads the objects already loaded from the bundles.
        AssetBundle.UnloadAllAssetBundles(true);
        Singleton<NewResourceManager>.Instance.Uninit();

        GlobalEventManager.UnInit();
    }

    private void OnApplicationQuit()
    {
        OnDisableBehaviour();
    }

    private Vector3 GetCameraPosition()
    {
        return m_kTarget.transform.position;
    }
}
