/*
 * A test harness that brings up the resource, prefab pool, graphics and multi-threaded job
 * subsystems in Start, then drives them in a fixed order every frame from Update. OnGUI buttons
 * start an asynchronous prefab load, stop a coroutine and release a pooled UI prefab by ID. The
 * load helpers collect the IDs they get back in loadedIds or poolIds, and UnloadLoaded and
 * ReleaseLoadTest later hand those IDs back. A Loader kept in currentLoader groups loads between
 * BeginRecord and EndRecord, and UpdateLoader advances it once per frame.
 */
using HappyEngine;
using HappyEngine.Base;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HappyEngine.PoolSystem;
using HappyEngine.HLAsset;
using HappyEngine.Runtime.NewRuntimeSystem;
using HappyEngine.MuliThreadJobWork;
using HappyEngine.Runtime.Resource.JobManagerSystem;
using HappyEngine.Runtime.Resource;

public class TestPrefabPool : MonoBehaviour
{
    /// <summary>
    /// The End Load Test button passes this coroutine to StopCoroutine.
    /// </summary>
    Coroutine testCoroutine;
    /// <summary>
    /// DeallocById releases this ID from the UI pool.
    /// </summary>
    int unloadId;

    private void Awake()
    {
        // Awake runs before Start, so these components are on this object before the subsystems
        // are initialized there.
        this.gameObject.AddComponent<CoroutineManager>();
        this.gameObject.AddComponent<UT_TimeManager>();
        Application.targetFrameRate = 60;
    }
    void InitResourceManager()
    {
        Singleton<NewResourceManager>.Instance.Init();
    }
    void Start()
    {
        InitResourceManager();
        Singleton<NewResourceManager>.Instance.Init();

        // Shared CoreSetting values are filled in before the graphics and prefab pool
        // initialization that follows.
        CoreSetting.m_kPoolNode = new GameObject { name = "Pool" }.transform;
        CoreSetting.m_kResourceLoader = UT_ResourceLoadManager.Instance;
        Singleton<RD_GfxManager>.Instance.Init();

        SingletonMonoBehaviour<UT_PrefabPoolManager>.Instance.Init();
        // External log messages go through Lua-formatted logging, and each one has the current
        // environment info from LA_LuaManager appended.
        GS_Debug.LogExternal = (type, log) =>
        {
            var traceb = SingletonMonoBehaviour<LA_LuaManager>.Instance.GetEnvInfo();
            GS_Debug.LogFormatLua(type, false, "Lua:{0}\n{1}", log, traceb);
        };
        // The worker counts come from the CPU count; on 8 processors the two arguments are 8 and
        // 16.
        Singleton<MuliThreadJobWork>.Instance.Init(Environment.ProcessorCount, Environment.ProcessorCount * 2);
        // The write-thread job is queued only after the job system has been initialized above.
        JobWriteThread job = RS_JobWorkerResource.WriteThread();
        Singleton<MuliThreadJobWork>.Instance.AddJob(job);
        Singleton<PreLoadBundleManager>.Instance.DisableSplashScreen();
    }


    /// <summary>
    /// Holds the IDs from AllocAsyncToGameObj in LoadTest; ReleaseLoadTest recycles each one and
    /// then clears the list.
    /// </summary>
    private readonly List<long> poolIds = new List<long>();
    /// <summary>
    /// Holds the IDs from AllocDeathPanel and LoadIcon; UnloadLoaded releases them newest-first.
    /// </summary>
    List<long> loadedIds = new List<long>();


    // Update is called once per frame
    void Update()
    {
        // The resource manager's Update comes first and its UpdateEnd comes last, so they bracket
        // the pool, loader and job work for this frame.
        Singleton<NewResourceManager>.Instance.Update(Time.deltaTime);
        SingletonMonoBehaviour<UT_PrefabPoolManager>.Instance.UpdateLogic();
        UpdateLoader();
        Singleton<MuliThreadJobWork>.Instance.Update();
        Singleton<NewResourceManager>.Instance.UpdateEnd();
    }

    
    void DrawSkillInfo()
    {    
        GUIStyle style = new GUIStyle();
        style.fontSize = 30;
        style.normal.textColor = Color.green;
    }

    private void OnGUI()
    {
        // button
        float width = 200;
        float height = 100;
        // Centres the first button; on a 1920x1080 screen, x = 860 and y = 490.
        float x = (Screen.width - width) / 2;
        float y = (Screen.height - height) / 2;

        DrawSkillInfo();

        if (GUI.Button(new Rect(x, y, width, height), "Start Load Test"))
        {
            LoadSoulPanel();
        }

        // The second button sits at y + 120 and the third at y + 220, so only the first two have a
        // 20-pixel gap between them.
        if (GUI.Button(new Rect(x, y + height + 20, width, height), "End Load Test"))
        {
             StopCoroutine(testCoroutine);
        }
        if (GUI.Button(new Rect(x, y + height + 20 + height, width, height), "Unload Button1"))
        {
            DeallocById();
        }
        string input = "";
        input = GUI.TextField(new Rect(10, 10, 200, 20), input, 25);
        GUI.Label(new Rect(10, 40, 300, 20), "当前输入：" + input);
    }


    public void LoadSoulPanel()
    {
        // The callback puts the loaded GameObject under the main camera and activates it, and does
        // nothing when the asset is null.
        Singleton<NewResourceManager>.Instance.AsyncLoadAsset("ui_sys_soulpanel.prefab".ToLower(), (p) =>
        {
            var objt = p.Asset;
            if (objt != null)
            {
                (objt as GameObject).SetParent(Camera.main.gameObject);
                (objt as GameObject).SetActive(true);
            }
        });
    }

    public void LoadAsset(string path)
    {
        // The path is lower-cased before the request, so mixed-case names such as those in
        // RecordLoad are sent in lower case.
        Singleton<NewResourceManager>.Instance.AsyncLoadAsset(path.ToLower());
    }

    public void AllocDeathPanel()
    {
        // The callback gets an ID, resolves it to a GameObject through UT_ResourceLoadManager and
        // detaches it from its parent; the returned ID is kept for UnloadLoaded.
        var id = SingletonMonoBehaviour<UT_PrefabPoolManager>.Instance.AllocAsyncToID((int)PrefabPoolType.UI, "ui_sys_deathpaneln.prefab".ToLower(), e =>
        {
            Debug.Log("end loaded prefab pool " + Time.frameCount.ToString());
            var obj = UT_ResourceLoadManager.Instance.GetIDObject(e) as GameObject;
            if (obj != null) { obj.transform.SetParent(null); }
        });
        loadedIds.Add(id);
    }

    public void LoadIcon()
    {
        // The returned ID goes into loadedIds so that LoadUnloadLoop can unload it later.
        var ress = UT_ResourceLoadManager.Instance.LoadUObjectToID("head_job_icon_novice_01.png".ToLower(), e =>
        {
            Debug.Log("end loaded success" + e.ToString());
        });
        loadedIds.Add(ress);
    }



    public void DeallocById()
    {
        SingletonMonoBehaviour<UT_PrefabPoolManager>.Instance.DeallocByID((int)PrefabPoolType.UI, unloadId);
    }

    public void UnloadLoaded(int count)
    {
        // Walks backwards so that RemoveAt never shifts an entry that has not been visited yet,
        // and releases at most count IDs, newest first. With count 2 and five IDs, the last two
        // are unloaded; a count of 0 or less unloads nothing.
        for (var i = loadedIds.Count - 1; i >= 0; i--)
        {
            if (count-- < 1)
                break;
            var id = loadedIds[i];
            UT_ResourceLoadManager.Instance.UnLoadUObjectByID(id);
            Debug.Log("unload asset " + id);
            loadedIds.RemoveAt(i);
        }
    }


    /// <summary>
    /// Each cycle loads 1 to 5 icons (integer Random.Range excludes 6), waits a frame plus 0.1 to 1
    /// second, then unloads 1 to 5 of the newest IDs, so loadedIds grows and shrinks over time.
    /// </summary>
    private IEnumerator LoadUnloadLoop()
    {
        LoadIcon();
        yield return null;
        UnloadLoaded(1);
        while (true)
        {
            var recordAll = UnityEngine.Random.Range(1, 6);
            for (int i = 0; i < recordAll; i++)
                LoadIcon();

            yield return null;
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 1f));
            UnloadLoaded(UnityEngine.Random.Range(1, 6));
            yield return null;
        }
    }

    void ReleaseLoadTest()
    {
        // Disposes the Loader first, then recycles every pooled ID through ResHandlerPool and
        // clears the list, so the next LoadTest starts empty.
        if (currentLoader != null)
        {
            currentLoader.Dispose();
        }
        currentLoader = null;

        foreach (var id in poolIds)
        {
            Singleton<ResHandlerPool>.Instance.RecycleProvider(id);
        }
        poolIds.Clear();
    }

    public void LoadTest()
    {
        if (currentLoader == null)
        {
            // The Loader is created once and reused on later calls until ReleaseLoadTest sets it
            // back to null.
            currentLoader = new Loader("test");
        }
        // The allocations are made between BeginRecord and EndRecord, so they fall inside the
        // loader's recording; the OnFinish callback is registered after recording ends.
        currentLoader.BeginRecord(true);
        foreach (var path in new List<string>
        {
    "ui_sys_achievement_awardlistwidget.prefab",
    "ui_sys_achievement_deswidget.prefab",
    "ui_sys_achievement_listwidget.prefab",
    "ui_sys_achievement_task_listcellwidget.prefab",
    "ui_sys_achievement_task_listwidget.prefab",
    "ui_sys_achievement_task_typewidget.prefab",
    "ui_sys_achievement_tipwidget.prefab",
    "spine_achievement_lihe.prefab",
    "ui_sys_achievement_awardpanel.prefab",
    "ui_sys_achievement_taskpanel.prefab",
    "ui_sys_achievement_upgradeclassifypanel.prefab",
    "ui_sys_achievement_upgradepanel.prefab",
    "ui_sys_achievementpanel.prefab",
    "ui_sys_activitycalender_boxwidget.prefab",
    "ui_sys_activitycalender_listwidget.prefab",
    "ui_sys_activitycalender_taskwidget.prefab",
    "ui_sys_activitycalenderwidget.prefab",
    "ui_sys_activitychallenge_listwidget.prefab",
    "ui_sys_activitychallengewidget.prefab",
    "ui_sys_activityweekly_daywidget.prefab",
    "ui_sys_activityweekly_list_cellwidget.prefab",
"ui_sys_activityweekly_listwidget.prefab",
"ui_sys_activityweeklywidget.prefab",
"ui_sys_activitypanel.prefab",
"ui_sys_autoattack_skillwidget.prefab",
"ui_sys_autoattacktogwidget.prefab"})
        {
            var bundleName = path.ToLower();
            var id = SingletonMonoBehaviour<UT_PrefabPoolManager>.Instance.AllocAsyncToGameObj((int)PrefabPoolType.Module, bundleName);
            poolIds.Add(id);
        }
        currentLoader.EndRecord();
        currentLoader.OnFinish(list =>
        {
            Debug.Log("load succc s");
        });
    }

    Loader currentLoader;

    /// <summary>
    /// Records two batches on a new Loader, first two loads and then one. The OnFinish callback
    /// resolves each reported ID to a GameObject, detaches it and activates it. The loader is
    /// stored in currentLoader only at the end, and from then on UpdateLoader advances it.
    /// </summary>
    IEnumerator RecordLoad()
    {
        yield return null;
        Loader loader = new Loader("Record");
        loader.BeginRecord(false);
        Debug.Log("start load");
        LoadAsset("fx_trigger_magicicemeteor_law_new.prefab");
        LoadAsset("Fx_Trigger_MagicIceMeteor_law_new_High.prefab");
        loader.EndRecord();
        loader.BeginRecord(false);
        LoadAsset("Fx_Trigger_MagicIceMeteor_Hmm_New03_High.prefab");
        loader.EndRecord();
        loader.OnFinish(list =>
        {
            foreach (var id in list)
            {
                Debug.Log(id.ToString() + " Load Finish");
                var obj = UT_ResourceLoadManager.Instance.GetIDObject(id) as GameObject;
                if (obj != null)
                {
                    obj.transform.SetParent(null);
                    obj.SetActive(true);
                }
            }
            Debug.Log("Record Finish in " + Time.frameCount.ToString());
        });
        currentLoader = loader;
    }

    void UpdateLoader()
    {
        // Nothing runs until LoadTest or RecordLoad sets currentLoader, and nothing runs again
        // after ReleaseLoadTest clears it.
        currentLoader?.Update();
    }
}
