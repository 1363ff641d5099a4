// Stand-in for UnityEngine.Renderer and Material (nothing is drawn; a material keeps the values and keywords set on it, a renderer its property block and lightmap slot).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }
        // The renderer keeps a copy of the array it is given and hands out copies, as Unity does.
        Material[] m_SharedMaterials = new Material[0];
        public Material[] sharedMaterials
        {
            get => (Material[])m_SharedMaterials.Clone();
            set => m_SharedMaterials = (Material[])value.Clone();
        }
        public Material sharedMaterial
        {
            get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
            set => sharedMaterials = new[] { value };
        }
        /// <summary>
        /// Bounds stay as set, empty at the origin by default, unlike Unity, which works them out
        /// from the mesh and transform.
        /// </summary>
        public Bounds bounds { get; set; }

        bool m_OwnMaterials;

        // Reading these gives the renderer its own copies of the shared materials, once, as Unity does.
        public Material[] materials
        {
            get
            {
                if (!m_OwnMaterials)
                {
                    sharedMaterials = System.Array.ConvertAll(sharedMaterials, m => m == null ? null : new Material(m));
                    m_OwnMaterials = true;
                }
                return (Material[])sharedMaterials.Clone();
            }
            set { sharedMaterials = (Material[])value.Clone(); m_OwnMaterials = true; }
        }
        public Material material
        {
            get => materials.Length > 0 ? materials[0] : null;
            set { sharedMaterial = value; m_OwnMaterials = true; }
        }
        public int lightmapIndex { get; set; } = -1;
        public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1, 1, 0, 0);

        readonly MaterialPropertyBlock m_Block = new MaterialPropertyBlock();
        /// <summary>
        /// Only float values pass through these two calls, unlike Unity, whose property blocks also
        /// carry colours, vectors, textures and matrices.
        /// </summary>
        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            properties.Clear();
            foreach (var pair in m_Block.m_Floats)
                properties.SetFloat(pair.Key, pair.Value);
        }
        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            m_Block.Clear();
            foreach (var pair in properties.m_Floats)
                m_Block.SetFloat(pair.Key, pair.Value);
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, object> m_Values = new Dictionary<int, object>();

        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            foreach (var pair in source.m_Values)
                m_Values[pair.Key] = pair.Value;
            mainTexture = source.mainTexture;
            mainTextureScale = source.mainTextureScale;
            mainTextureOffset = source.mainTextureOffset;
            m_Keywords.UnionWith(source.m_Keywords);
        }

        // Takes over the source's property values and keywords; the shader stays.
        public void CopyPropertiesFromMaterial(Material source)
        {
            m_Values.Clear();
            foreach (var pair in source.m_Values)
                m_Values[pair.Key] = pair.Value;
            m_Keywords.Clear();
            m_Keywords.UnionWith(source.m_Keywords);
        }

        public Shader shader { get; set; }
        /// <summary>
        /// Plain values here, not tied to any texture SetTexture stores, unlike Unity, where they
        /// act on the shader's main texture property.
        /// </summary>
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public Vector2 mainTextureOffset { get; set; }
        readonly HashSet<string> m_Keywords = new HashSet<string>();
        public void EnableKeyword(string keyword) => m_Keywords.Add(keyword);
        public void DisableKeyword(string keyword) => m_Keywords.Remove(keyword);
        public bool IsKeywordEnabled(string keyword) => m_Keywords.Contains(keyword);
        public void SetColor(string name, Color value) => m_Values[Shader.PropertyToID(name)] = value;
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        /// <summary>
        /// Reads -1 until set, unlike Unity, which returns the shader's queue while none is set.
        /// </summary>
        public int renderQueue { get; set; } = -1;
        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public Color GetColor(string name) => m_Values.TryGetValue(Shader.PropertyToID(name), out object v) && v is Color c ? c : default;

        public void SetTexture(int nameID, Texture value) => m_Values[nameID] = value;
        public Texture GetTexture(int nameID) => m_Values.TryGetValue(nameID, out object v) ? v as Texture : null;
        public void SetMatrix(int nameID, Matrix4x4 value) => m_Values[nameID] = value;
        public void SetColorArray(int nameID, Color[] values) => m_Values[nameID] = (Color[])values.Clone();
        public void SetFloatArray(int nameID, float[] values) => m_Values[nameID] = (float[])values.Clone();
        /// <summary>
        /// Returns the stored array itself, so changing it changes the material, unlike Unity,
        /// which returns a new array.
        /// </summary>
        public float[] GetFloatArray(int nameID) => m_Values.TryGetValue(nameID, out object v) ? v as float[] : null;
        public void SetVector(string name, Vector4 value) => m_Values[Shader.PropertyToID(name)] = value;
        public Vector4 GetVector(string name) => m_Values.TryGetValue(Shader.PropertyToID(name), out object v) && v is Vector4 x ? x : default;
        // No shader source is read, so a material has the properties that were set on it.
        public bool HasProperty(int nameID) => m_Values.ContainsKey(nameID);
        public bool HasProperty(string name) => HasProperty(Shader.PropertyToID(name));
        public void SetFloat(int nameID, float value) => m_Values[nameID] = value;
        public float GetFloat(int nameID) => m_Values.TryGetValue(nameID, out object v) && v is float f ? f : 0f;
        // Integers are kept as floats, as the engine does.
        public void SetInt(int nameID, int value) => SetFloat(nameID, value);
        public int GetInt(int nameID) => (int)GetFloat(nameID);
        public void SetInt(string name, int value) => SetInt(Shader.PropertyToID(name), value);
        public void SetColor(int nameID, Color value) => m_Values[nameID] = value;
        public Color GetColor(int nameID) => m_Values.TryGetValue(nameID, out object v) && v is Color c ? c : default;
    }
}
