// Stand-in for UnityEngine.MaterialPropertyBlock: per-renderer values kept by property id.
using System.Collections.Generic;

namespace UnityEngine
{
    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();

        public void SetFloat(int nameID, float value) => m_Floats[nameID] = value;
        public float GetFloat(int nameID) => m_Floats.TryGetValue(nameID, out float v) ? v : 0f;
        public void Clear() => m_Floats.Clear();
    }
}
