/*
 * Loads a track prefab asynchronously, copies its CA_Track paths and timings, and samples the
 * camera and look-at paths at a normalized time. Callers start Load, poll IsLoaded until the
 * callback has finished, then call EvaluateMovePosition and EvaluateTargetPosition. Unload
 * releases the asset and destroys the instance. All state lives on one shared instance created
 * eagerly.
 */
using Cinemachine;
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class CA_TrackPlayer
{
    protected static CA_TrackPlayer s_instance = new CA_TrackPlayer();
    private bool m_initialized;

    public static CA_TrackPlayer Instance
    {
        get
        {
            // Init only sets a flag, so repeated calls cost a single check.
            s_instance.Init();
            return s_instance;
        }
    }

    public float Duration;
    public float RecoverDuration;
    public float EaseIn;
    public float EaseOut;

    private CinemachinePathBase m_movePath;//移动轨迹
    private CinemachinePathBase m_targetPath;//注视点轨迹

    private GameObject m_trackObject;

    private CA_Track m_track;
    private bool m_loaded;

    private void Init()
    {
        if (m_initialized)
            return;

        m_initialized = true;
    }

    public void SetMovePath(GameObject pathObject)
    {
        if (pathObject != null)
            m_movePath = pathObject.GetComponent<CinemachinePathBase>();
    }

    public void SetTargetPath(GameObject pathObject)
    {
        if (pathObject != null)
            m_targetPath = pathObject.GetComponent<CinemachinePathBase>();
    }

    /// <summary>
    /// t goes through the track's curve first, then is clamped to 0–1 and read in Normalized units,
    /// so a curve value of 1.2 samples the path end. A null path gives Vector3.zero.
    /// </summary>
    private Vector3 EvaluatePath(float t, CinemachinePathBase path)
    {
        var result = new Vector3();

        if (m_track != null && m_track.m_kCurve != null)
            t = m_track.m_kCurve.Evaluate(t);

        if (path != null)
            result = path.EvaluatePositionAtUnit(Mathf.Clamp01(t), CinemachinePathBase.PositionUnits.Normalized);

        return result;
    }

    public Vector3 EvaluateMovePosition(float t)
    {
        return EvaluatePath(t, m_movePath);
    }

    public Vector3 EvaluateTargetPosition(float t)
    {
        return EvaluatePath(t, m_targetPath);
    }

    public bool IsLoaded()
    {
        return m_loaded;
    }

    private long m_loadId = -1L;
    public void Load(string assetPath, Vector3? position, Vector3? rotation, Transform parent = null)
    {
        // Only a finished load blocks a new one.
        if (IsLoaded())
        {
            return;
        }

        m_loadId = UT_ResourceLoadManager.Instance.LoadUObjectAsync(assetPath, (Object obj) =>
        {
            if (obj == null) return;

            m_trackObject = obj as GameObject;
            if (m_trackObject == null)
                return;

            if (parent != null)
                m_trackObject.transform.parent = parent;

            if (position != null)
                m_trackObject.transform.localPosition = position.Value;

            if (rotation != null)
                m_trackObject.transform.localRotation = Quaternion.Euler(rotation.Value);

            m_trackObject.transform.localScale = Vector3.one;

            // Any of the returns below leaves m_loaded false, but m_trackObject and m_track stay
            // set, so Unload still destroys the object.
            m_track = m_trackObject.GetComponent<CA_Track>();
            if (m_track == null)
                return;

            if (m_track.m_kMovePath == null)
                return;

            if (m_track.m_kTargetPath == null)
                return;

            SetMovePath(m_track.m_kMovePath.gameObject);
            SetTargetPath(m_track.m_kTargetPath.gameObject);

            // Duration has a floor of 0.1 and RecoverDuration a floor of 0; for example, a track
            // duration of 0 plays for 0.1.
            Duration = Mathf.Max(m_track.m_fDuration, 0.1f);
            RecoverDuration = Mathf.Max(m_track.m_fRecoverDuration, 0);
            EaseIn = m_track.m_fEaseIn;
            EaseOut = m_track.m_fEaseOut;
            m_loaded = true;
        });
    }

    public void Unload()
    {
        m_loaded = false;
        // Releases the asset load before the spawned object is destroyed.
        if (m_loadId > 0)
        {
            UT_ResourceLoadManager.Instance.UnLoadUObjectByID(m_loadId);
            m_loadId = -1;
        }

        if (m_trackObject != null)
        {
            Object.Destroy(m_trackObject);
            m_trackObject = null;
        }
    }
}
