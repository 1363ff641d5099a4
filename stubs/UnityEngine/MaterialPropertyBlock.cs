// Stand-in for UnityEngine.MaterialPropertyBlock: per-renderer material values, kept by name; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class MaterialPropertyBlock
    {
        readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();

        public void SetFloat(string name, float value) => m_Floats[Shader.PropertyToID(name)] = value;
        public float GetFloat(string name) => m_Floats.TryGetValue(Shader.PropertyToID(name), out float v) ? v : 0f;

        internal MaterialPropertyBlock Copy()
        {
            var block = new MaterialPropertyBlock();
            block.CopyFrom(this);
            return block;
        }

        internal void CopyFrom(MaterialPropertyBlock other)
        {
            m_Floats.Clear();
            if (other != null)
                foreach (var pair in other.m_Floats)
                    m_Floats[pair.Key] = pair.Value;
        }
    }
}
