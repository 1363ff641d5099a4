// Stand-in for UnityEngine.MaterialPropertyBlock: per-renderer material values, kept by property id; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class MaterialPropertyBlock
    {
        /// <summary>
        /// Only float values are kept, whereas Unity's block also holds colours, vectors, matrices,
        /// textures and arrays.
        /// </summary>
        internal readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();

        public void SetFloat(int nameID, float value) => m_Floats[nameID] = value;
        public float GetFloat(int nameID) => m_Floats.TryGetValue(nameID, out float v) ? v : 0f;
        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
        public void Clear() => m_Floats.Clear();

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
