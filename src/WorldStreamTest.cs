/*
 * Drives an interactive world-streaming test scene. Awake makes sure a main camera exists, starts
 * the coroutine and resource managers, and creates the main streaming view that follows the
 * camera. Update pumps the resource manager and maps keys to quality levels 0 to 2, to adding or
 * removing extra fixed views, to calling ResMgr.OnGUI, to toggling the LevelStreaming object, and
 * to loading or disposing a test texture.
 */
using System;
using System.Collections.Generic;
using HappyEngine.Base;
using HappyEngine.CustomAssetFormat.Resource;
using HappyEngine.Runtime.NewRuntimeSystem;
using HappyEngine.WorldStream.WorldStreamTool;
using HappyEngine.WorldStream.WorldStreamTool.Refactor;
using UnityEngine;
using UnityEngine.Rendering;

public class WorldStreamTest : MonoBehaviour
{
    private LevelStreaming m_levelStreaming;

    private void Awake()
    {
        // Runs only when no camera tagged MainCamera exists; the created camera is tagged so that
        // Camera.main finds it, placed 10 units back along z, and given a FreeCamera.
        if (Camera.main == null)
        {
            var mainCameraObj = new GameObject("Main Camera");
            mainCameraObj.tag = "MainCamera";
            mainCameraObj.AddComponent<Camera>();
            mainCameraObj.AddComponent<AudioListener>();
            mainCameraObj.transform.position = new Vector3(0, 0, -10);
            mainCameraObj.AddComponent<FreeCamera>();
        }

        this.gameObject.AddComponent<CoroutineManager>();
        NewResourceManager.Instance.Init();
        ResMgr.Instance.Init(new ResMgrImpl());

        // FindObjectOfType skips inactive objects, so a LevelStreaming that is disabled at Awake
        // is never found, and Home and End then do nothing.
        m_levelStreaming = FindObjectOfType<LevelStreaming>();

        var currentView = WorldStreamFacade.Instance.CreateView(true);
        // Evaluated on each call, so the view tracks the camera as it moves and sits at the origin
        // when no main camera exists.
        currentView.ViewPositionFunc = () =>
        {
            if (Camera.main)
            {
                return Camera.main.transform.position;
            }

            return Vector3.zero;
        };
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    private void Update()
    {
        NewResourceManager.Instance.Update(Time.deltaTime);

        if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            WorldStreamFacade.Instance.ChangeQuality(0);
        }

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            WorldStreamFacade.Instance.ChangeQuality(1);
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            WorldStreamFacade.Instance.ChangeQuality(2);
        }

        if (Input.GetKeyDown(KeyCode.Equals))
        {
            var mainView = WorldStreamFacade.Instance.MainView;
            if (mainView != null)
            {
                // The position is captured once, so the new view stays where the main view was
                // when = was pressed.
                var position = mainView.GetViewPosition();
                var newView = WorldStreamFacade.Instance.CreateView(false);
                newView.ViewPositionFunc = () => position;
            }
        }

        if (Input.GetKeyDown(KeyCode.Minus))
        {
            int numView = WorldStreamFacade.Instance.NumViews;
            // Views are removed from the end and removal stops at one view, so index 0 is never
            // destroyed here.
            if (numView > 1)
            {
                var lastView = WorldStreamFacade.Instance.GetViewByIndex(numView - 1);
                WorldStreamFacade.Instance.DestroyView(lastView);
            }
        }

        if (Input.GetKeyDown(KeyCode.Return))
        {
            ResMgr.OnGUI();
        }

        if (Input.GetKeyDown(KeyCode.Home) && m_levelStreaming)
        {
            m_levelStreaming.gameObject.SetActive(true);
        }

        if (Input.GetKeyDown(KeyCode.End) && m_levelStreaming)
        {
            m_levelStreaming.gameObject.SetActive(false);
        }

        if (Input.GetKeyDown(KeyCode.J))
        {
            for (int i = 0; i < 1; ++i)
            {
                var handle = NewResourceManager.Instance.AsyncLoadAsset("lm_sc_alb2trea_001_0_1_1_0_0.png", HappyEngine.HLAsset.LoadType.Texture, (a) =>
                {
                    Debug.LogFormat("ResoruceLoaded:{0}", i);
                });

                // Handle IDs are kept so that K can dispose every load started since the last
                // clear.
                listHandle.Add(handle.HandleId);
            }
        }

        if (Input.GetKeyDown(KeyCode.K))
        {
            foreach (var handle in listHandle)
            {
                NewResourceManager.Instance.DisposeHandle(handle);
            }

            listHandle.Clear();
        }
    }

    List<long> listHandle = new List<long>();
}
