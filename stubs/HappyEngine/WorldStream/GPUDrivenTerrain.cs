// Stand-in for the in-house engine's GPU-driven terrain (HappyEngine.GPUDrivenTerrain) and its raw buffer uploader: the settings are kept; no terrain is drawn.
using System;
using UnityEngine;

namespace HappyEngine.GPUDrivenTerrain
{
    public enum GPUComputeMode
    {
        Mode01,
        Mode02,
        Mode03
    }

    public static class GPUDrivenTerrainBase
    {
        public static Func<bool> EnableDebugBake;
        public static Func<bool> EnableHorizonViewRVT;
        public static Func<bool> EnableASTC;
        public static Func<bool> EnableClipmapTextureArray;
        public static Func<bool> EnableAccurateLod;
        public static Func<bool> EnableDividePatch;
        public static Func<Vector3> CenterPositionDel;
        public static Func<RenderTextureFormat> RVTTextureFormat;
        public static Func<int> MaxLodBias;
        public static Func<GPUComputeMode> SelectedComputeMode;
        public static Func<int> ClipmapPatchSize;
        public static Func<int> ClipmapMaxLevel;
        public static Func<int> ClipmapBasePixelsPerMeter;
        public static Func<int> ClipmapScrollingPatchCount;
        public static Func<int> ClipmapScrollingPatchLimit;
        public static Func<int> HorizonRVTPixelsPerMeter;
        public static Func<int> HorizonRVTMaxSize;
    }

    public class GPUDrivenTerrainManager
    {
        static GPUDrivenTerrainManager s_Instance;
        public static GPUDrivenTerrainManager Instance => s_Instance ??= new GPUDrivenTerrainManager();

        // Nothing is baked, so a refresh has nothing to redo.
        public void RefreshBakeOnce() { }
    }
}

namespace HappyEngine.CustomScene.Runtime.Rendering
{
    public static class RawBufferUploader
    {
        public static bool AllowRawBufferUploader = true;
    }
}
