/*
 * Starts loading custom TMP data from one of two sources. The first is a patch text asset copied
 * into native memory. The second is the main data, loaded through the memory-mapped path in
 * HappyTMPUtility.
 */
using System.IO;
using System.Runtime.InteropServices;
using HappyEngine.Base;
using HappyEngine.CustomTMP.Runtime;
using HappyEngine.Runtime.NewRuntimeSystem;
using UnityEngine;
using Object = UnityEngine.Object;

namespace CustomTMPLoading
{
    public static class HappyTMPEntrance
    {
        public static void LoadPatchTMPData()
        {
            var PatchShortDataName = CustomTMPConst.DataPatchShortName;
            var textAsset = LauncherAssetLoader.LoadAsset(PatchShortDataName) as TextAsset;
            // A missing asset logs an error and sets up no reader.
            if (textAsset == null)
            {
                Debug.LogError($"[HappyTMPEntrance] LoadPatchTMPData error! textAsset is null, file: {PatchShortDataName}");
                return;
            }
            byte[] data = textAsset.bytes;
            int length = data.Length;
            // The block from MemoryBufferFactory is not freed here; it goes to InitReader with
            // ownsData set to true.
            nint ptr = SingletonMonoBehaviour<MemoryBufferFactory>.Instance.AllocateBlock(length, MemoryTag.Unknown);
            Marshal.Copy(data, 0, ptr, length);
            var unmanagedDataView = new UnmanagedDataView { pointer = ptr, length = length };
            Debug.Log($"[HappyTMPEntrance] Successfully loaded patch TMP data. Size: {length} bytes, File: {PatchShortDataName}");
            HappyTMPUtility.InitReader(unmanagedDataView, true);
        }

        public static void LoadTMPData()
        {
            HappyTMPUtility.LoadFromMemoryMappedFile();
        }
    }
}
