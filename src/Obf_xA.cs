/*
 * Shows a live table of performance figures: quality level, frame rate, network timings, download
 * and memory use, rendering counts and object-pool usage. Init binds names and spawns the panel
 * through Obf_Mm, which configures its canvas and close button, then hands the UI camera to any
 * Draggable inside it. Obf_Lm samples the figures and passes each label and text to Obf_mm. Obf_mm
 * loads one row per label on first use and updates that row afterwards. Obf_Nm reports whether the
 * panel is showing.
 */
using HappyEngine;
using HappyEngine.Base;
using HappyEngine.Runtime.Resource.JobManagerSystem;
using HLQS;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Fenlevo.RegularGM;

public class Obf_xA : UIWidgetBase
{
    static Obf_xA instance;
    /// <summary>
    /// Lazily creates a template instance on first access; once Init finishes loading, this
    /// field is replaced by the spawned panel from Obf_Mm.
    /// </summary>
    public static Obf_xA Obf_a => instance == null ? instance = new Obf_xA() : instance;

    Dictionary<string, Obf_YA> monitors = new Dictionary<string, Obf_YA>();
    int frameCount = 0;

    Draggable draggable;
    /// <summary>
    /// Maps pool prefab names to the integer ids passed to the per-unit counters of the profiler
    /// record.
    /// </summary>
    Dictionary<string, int> unitPrefabTypes = new Dictionary<string, int>()
    {
        {"unit_player.prefab",3},
        {"unit_simple.prefab",20},
        {"unit_trigger.prefab",4},
        {"unit_monster.prefab",1},
        {"unit_droppeditem.prefab",6},
        {"unit_npc.prefab",2},
    };

    public Obf_xA()
    {
        UIWidgetBase._mPrefabName = "gmprofilerpanel.prefab";
    }

    public override void Init(Action onLoaded)
    {
        base.Init(() =>
        {
            _bindComponenet<RectTransform>("m_Content", "ImgBg/Scroll View/Viewport/Content");
            _bindComponenet<Button>("m_BtnClose", "ImgBg/BtnClose");

            instance = Obf_Mm();
            onLoaded?.Invoke();

            // Runs after onLoaded, so the callback sees the panel before its Draggable has a
            // camera, and panels without a Draggable skip the assignment.
            draggable = instance.Obf_xi.GetComponentInChildren<Draggable>();
            if (draggable != null)
            {
                draggable.m_kUICamera = SingletonMonoBehaviour<LC_WorldManager>.Instance.m_kUICamera;
            }
        });
    }
    public void Obf_Lm()
    {
        frameCount += 1;
        // Samples on every tenth call only (calls 10, 20, 30 and so on), which keeps the string
        // formatting and row updates off most calls.
        if (frameCount % 10 != 0)
        {
            return;
        }

        Obf_mm("QualityLevel : ", $"{QS_QualitySystem.Instance.GetDriverDetialLevel()}");
        Obf_mm("FPS : ", $"{Singleton<HLQS.QS_ProfilerRecord>.Instance.FPS()}({Time.deltaTime * 1000:F2} ms)");
        Obf_mm("Ping : ", $"{SingletonMonoBehaviour<NW_CBBNetworkManager>.Instance.GetServerPingValue():F2} ms");
        Obf_mm("CB_RTT : ", $"{SingletonMonoBehaviour<NW_CBBNetworkManager>.Instance.GetServerRttValue():F2} ms");

        Obf_mm("Msg_Pending : ", $"{SingletonMonoBehaviour<NW_CBBNetworkManager>.Instance.GetPendingMsgCount()} ms");

        Obf_mm("DownSpeed : ", $"{JobDefine.DownSpeed:F2} KB/s");
        Obf_mm("Bandwidth : ", $"{JobDefine.Bandwidth:F2} Mbps");

        SingletonMonoBehaviour<MemoryBufferFactory>.Instance.UserMemoryProfiler(out var allocBytes, out var allocAllBytes);
        Obf_mm("MemFac Used : ", $"{allocBytes:F2} KB");
        Obf_mm("MemFac Alloc: ", $"{allocAllBytes:F2} KB");

        Obf_mm("TotalUsedMemory : ", $"{Singleton<HLQS.QS_ProfilerRecord>.Instance.TotalUsedMemory() / 1024 / 1024}M");
        Obf_mm("LuaMenory : ", $"{Singleton<HLQS.QS_ProfilerRecord>.Instance.LuaMemory() / 1024:F2}M");

        Obf_mm("DrawCalls :", $"{Singleton<HLQS.QS_ProfilerRecord>.Instance.DrawCalls()}");
        Obf_mm("SetPass :", $"{Singleton<HLQS.QS_ProfilerRecord>.Instance.SetPassCalls()}");
        Obf_mm("Vertices :", $"{Singleton<HLQS.QS_ProfilerRecord>.Instance.Vertices()}");
        Obf_mm("Batches :", $"{Singleton<HLQS.QS_ProfilerRecord>.Instance.Batches()}");
        Obf_mm("Batches :", $"{Singleton<HLQS.QS_ProfilerRecord>.Instance.Batches()}");


        var poolCount = 0;
        var useCount = 0;
        var poolAndUseCount = 0;
        // Sums the queue sizes of the pooled-object map into poolAndUseCount, the figure shown as
        // pool below.
        foreach (var pair in SingletonMonoBehaviour<UT_PrefabPoolManager>.Instance.m_kPooledGameObjectMap)
        {
            poolCount += 1;
            var queue = pair.Value;
            if (queue.Count != 0)
            {
                poolAndUseCount += queue.Count;
            }
        }

        // Objects in use are the tracked objects not in any queue: with 50 tracked and queues of 5
        // and 7, pool is 12 and use is 38.
        useCount = SingletonMonoBehaviour<UT_PrefabPoolManager>.Instance.m_kAllGameObjects.Count - poolAndUseCount;
        Obf_mm("allItem :", $"pool:{poolAndUseCount}, use:{useCount}");

        foreach (var pair in unitPrefabTypes)
        {
            var usingEnitiyCount = Singleton<HLQS.QS_ProfilerRecord>.Instance.GetUnitNowUseCount(pair.Value);
            var poolEnitiyCount = Singleton<HLQS.QS_ProfilerRecord>.Instance.GetUnitPoolCount(pair.Value);
            Obf_mm(pair.Key + " :", $"pool:{poolEnitiyCount}, use:{usingEnitiyCount}");
        }
    }
    public void Obf_mm(string key, string value)
    {
        // A null entry means the row for this key is still loading, so the value is dropped until
        // the load finishes.
        if (monitors.TryGetValue(key, out var monitor))
        {
            if (monitor == null)
            {
                return;
            }

            monitor.Obf_Qm(value);
            return;
        }

        // The placeholder is stored before loading starts so that calls arriving during the load
        // do not start a second one.
        monitor = null;
        monitors.Add(key, monitor);
        Obf_YA.Obf_a.Init(() =>
        {
            monitor = Obf_YA.Obf_a.Obf_WbD<Obf_YA>(null, false);
            monitor.Obf_qm(key, value);
            // The row goes under the content container, and its local transform is reset so the
            // clone sits unrotated and unscaled at the container's origin.
            monitor.Obf_UbD(_getComponent<RectTransform>("m_Content"));
            var currentRectTransform = monitor.Obf_xi.GetComponent<RectTransform>();
            currentRectTransform.localPosition = Vector3.zero;
            currentRectTransform.localRotation = Quaternion.identity;
            currentRectTransform.localScale = Vector3.one;
            monitors[key] = monitor;
        });
    }

    public Obf_xA Obf_Mm()
    {
        Obf_xA go = base.Obf_WbD<Obf_xA>(null, false);

        Canvas canvaster = go.Obf_xi.GetComponent<Canvas>();
        // Renders through the UI camera at 100 units in front of it, with a sorting order of
        // 30011.
        canvaster.renderMode = RenderMode.ScreenSpaceCamera;
        canvaster.worldCamera =  SingletonMonoBehaviour<LC_WorldManager>.Instance.m_kUICamera;
        canvaster.planeDistance = 100;
        canvaster.sortingOrder = 30011;

        var canvasScaler = go.Obf_xi.GetComponent<CanvasScaler>();
        // With Expand, the canvas grows beyond the 2560x1440 reference on whichever axis the
        // screen is relatively larger, so the whole reference area stays visible.
        canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        canvasScaler.referenceResolution = new Vector2(2560, 1440);
        canvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;
        canvasScaler.matchWidthOrHeight = 0;

        go.Obf_nm(); 


        if (go != null)
        {
            go.Obf_Wi.SetActive(false);
        }

        return go;
    }

    public void Obf_nm()
    {
        var closeBtn = _getComponent<Button>("m_BtnClose");
        closeBtn.onClick.AddListener(OnCloseClicked);
    }

    /// <summary>
    /// True only when the current instance has an active root object.
    /// </summary>
    public static bool Obf_Nm()
    {
        if (instance == null)
        {
            return false;
        }
        if (instance.Obf_xi == null)
        {
            return false;
        }
        return instance.Obf_xi.activeSelf;
    }


    #region BTN Click

    void OnCloseClicked()
    {
        Obf_vbD();
    }
    #endregion


}
