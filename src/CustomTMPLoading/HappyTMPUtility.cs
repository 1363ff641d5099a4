/*
 * Builds an UnmanagedDataView over the custom TMP data and hands it to a CustomTMPReader. The
 * reader is registered with CustomFormatReaderManager only if it reports itself valid. Each loader
 * first sets ResMgr up with HappyResManagerImpl and then requests the data asynchronously, keeping
 * the request handle in resHandle. The memory-mapped route chooses between a mapped pointer and a
 * file handle once the asset arrives.
 */
using HappyEngine.Base;
using HappyEngine.CustomAssetFormat;
using HappyEngine.CustomAssetFormat.Resource;
using HappyEngine.CustomTMP.Runtime;
using TMPro.HappyEngineAddtion;
using UnityEngine;

namespace CustomTMPLoading
{
    public static class HappyTMPUtility
    {
        private static IHappyResHandle resHandle;
        public static void LoadFromDataView() 
        {
            UnityEngine.Debug.Log("[HappyTMPUtility] Attempting to load custom TMP data using HappyTMPUtility.");
            ResMgr.Instance.Init(new Obf_eA.HappyResManagerImpl());
            resHandle = ResMgr.Instance.CreateUnmanagedDataViewAsync(
                CustomTMPConst.DataShortName,
                (unmanagedView) =>
                {
                    InitReader(unmanagedView, true);
                    resHandle?.Dispose();
                });
        }
        public static void LoadFromMemoryMappedFile()
        {
            Debug.Log("[HappyTMPUtility] Attempting to load custom TMP data using memory-mapped file.");
            ResMgr.Instance.Init(new Obf_eA.HappyResManagerImpl());
            resHandle = ResMgr.Instance.CreateAssetAsync(
                CustomTMPConst.DataShortName,
                (handle) => { LoadFromMMapPtr(handle.GetMMapPtr()); },
                EHappyResType.MMapPtrAsset);
        }
        public static void LoadFromMMapPtr(MMapPtr mmapPtr)
        {
            UnmanagedDataView unmanagedDataView;
            // A non-zero mapped pointer gives a view directly over mapped memory, passed with
            // ownsData false. Otherwise the view is built from the file handle and size and passed
            // with ownsData true.
            if (mmapPtr.mmapPtr != System.IntPtr.Zero)
            {
                Debug.Log("[HappyTMPUtility] Loaded custom TMP data using memory-mapped file pointer.");
                unmanagedDataView = new UnmanagedDataView();
                unmanagedDataView.SetPointer(mmapPtr.mmapPtr, mmapPtr.size);
                InitReader(unmanagedDataView, false);
            }
            else
            {
                Debug.Log("[HappyTMPUtility] Loaded custom TMP data using file handle pointer.");
                unmanagedDataView = FileHandleBufferUtils.CreateUnmanagedDataView(mmapPtr.fileHandlePtr, mmapPtr.size);
                InitReader(unmanagedDataView, true);
            }
        }
        public static void InitReader(UnmanagedDataView dataView, bool ownsData)
        {
            // A null view, such as the one FillDataView passes for an invalid mapping, logs an
            // error and registers nothing.
            if (!dataView.IsNull())
            {
                // ownsData passes through unchanged. Callers here pass true for copied or
                // file-handle buffers and false for mapped memory.
                var reader = new CustomTMPReader(dataView, ownsData);
                if (reader.IsValid)
                {
                    CustomFormatReaderManager.Instance.Init(reader);
                    Debug.Log("[HappyTMPUtility] Custom TMP data loaded and reader initialized successfully.");
                }
                else
                {
                    Debug.LogError("[HappyTMPUtility] Failed to initialize CustomTMPReader with the provided data view.");
                }
            }
            else
            {
                Debug.LogError("[HappyTMPUtility] Failed to load unmanaged data view for " + CustomTMPConst.DataShortName + ".");
            }
        }
    }
}
