// Stand-in for the in-house engine's world streaming (HappyEngine.WorldStream): views with their layer ranges are kept; no world is streamed, so World stays null.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HappyEngine.WorldStream.WorldStreamTool
{
    public struct LayerSettings
    {
        public float ViewRange;
    }

    public class StreamingWorldView
    {
        // The engine streams five layers, from near detail to far.
        public LayerSettings[] LayerSettings = new LayerSettings[5];
        public Func<Vector3> ViewPositionFunc;

        public Vector3 GetViewPosition() => ViewPositionFunc != null ? ViewPositionFunc() : Vector3.zero;
    }

    public class StreamingWorld
    {
        public enum EWorldState
        {
            None,
            Loading,
            Ready,
            Unloading
        }

        public Refactor.LevelStreaming LevelStreaming;

        // Nothing is loaded, so the mark is ready at once.
        public void CreateLeveStreamingLoadingMark(Action onReady) => onReady?.Invoke();
    }

    public class WorldStreamFacade
    {
        static WorldStreamFacade s_Instance;
        public static WorldStreamFacade Instance => s_Instance ??= new WorldStreamFacade();

        public bool CompatibleMode;
        public int QualityLevel;
        public StreamingWorld World;
        public List<StreamingWorldView> AllViews = new List<StreamingWorldView>();
        public event Action<StreamingWorld, StreamingWorld.EWorldState> OnWorldStateChanged;

        public int NumViews => AllViews.Count;
        public StreamingWorldView MainView { get; private set; }

        public StreamingWorldView CreateView(bool isMainView)
        {
            var view = new StreamingWorldView();
            AllViews.Add(view);
            if (isMainView)
                MainView = view;
            return view;
        }

        public void DestroyView(StreamingWorldView view)
        {
            AllViews.Remove(view);
            if (MainView == view)
                MainView = null;
        }

        public StreamingWorldView GetViewByIndex(int index) => AllViews[index];

        public void ChangeQuality(int level) => QualityLevel = level;

        // No world streams, so an update has nothing to load.
        public void LateUpdate(bool force) { }
    }

    public enum LogLevel
    {
        Debug,
        Info,
        Warning,
        Error
    }

    // The streaming log's switches; nothing streams here, so nothing is logged through them.
    public static class StreamingLog
    {
        public static bool IsEnableLog;
        public static LogLevel MinLogLevel = LogLevel.Error;
    }
}

namespace HappyEngine.WorldStream.WorldStreamTool.Refactor
{
    public class LevelStreaming : MonoBehaviour
    {
        // The streamed world's extent, and the scene's own data with its bounds, as the scene's
        // inspector sets them.
        public Bounds WorldBounds;
        public LevelStreamingCustomData customData = new LevelStreamingCustomData();
    }

    public class LevelStreamingCustomData
    {
        public Bounds SceneBounds;
    }

    public static class LevelStreamingSector
    {
        public static event Action<ParticleSystem[]> OnSectorParticleSystemLoad;
        public static event Action<ParticleSystem[]> OnSectorParticleSystemUnload;
    }
}
