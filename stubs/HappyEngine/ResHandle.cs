// Stand-in for the in-house resource manager's load handle (HappyEngine.Runtime.NewRuntimeSystem):
// one per load request, with its id, the asked name, and the asset once the load has completed.
using System;
using System.IO;
using HappyEngine.CustomAssetFormat;
using UnityEngine;
using Object = UnityEngine.Object;

namespace HappyEngine.Runtime.NewRuntimeSystem
{
    public class ResHandle
    {
        internal ResHandle(long handleId, string assetPath)
        {
            HandleId = handleId;
            AssetPath = assetPath;
        }

        public long HandleId { get; }
        public string AssetPath { get; }

        // Null until the load completes, and after it when nothing by the name exists.
        public object Asset { get; internal set; }
        public bool IsDone { get; internal set; }
        public bool IsError { get; internal set; }

        // Whether an object made from a prefab starts active.
        public bool DefaultActiveValue { get; set; } = true;

        IntPtr m_File;
        int m_Size;

        // The loaded file as the engine hands out a mapped asset. Nothing is mapped here: the file
        // is opened (until the handle is disposed), so the mapped pointer is zero and the file
        // handle is set; invalid before the load completes or when nothing had the name.
        public MMapPtr GetMMapPtr()
        {
            if (!IsDone || IsError)
                return default;
            string path = m_File == IntPtr.Zero ? NewResourceManager.Find(AssetPath, null) : null;
            if (path != null)
            {
                m_File = FileStreamNI.OpenFile(path, 0);
                m_Size = (int)new FileInfo(path).Length;
            }
            return new MMapPtr { fileHandlePtr = m_File, size = m_Size };
        }

        internal void CloseFile()
        {
            FileStreamNI.CloseFile(m_File);
            m_File = IntPtr.Zero;
        }

        public float GetProgress() => IsDone ? 1f : 0f;

        // The asset as T; for a component type, that component of the loaded object.
        public T GetAsset<T>() where T : Object
        {
            if (Asset is T asset)
                return asset;
            if (Asset is GameObject go && typeof(Component).IsAssignableFrom(typeof(T)))
                return go.GetComponent(typeof(T)) as T;
            return null;
        }
    }
}
