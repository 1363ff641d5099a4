// Stand-in for the in-house resource manager's load handle (HappyEngine.Runtime.NewRuntimeSystem):
// one per load request, with its id, the asked name, and the asset once the load has completed.
using UnityEngine;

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
