/*
 * Asset settings for MeshUI, created from the MeshUI/Config menu: the transparent background
 * texture path, the prefabs to load, and runtime atlas and Texture2DArray sizes (2 atlases, 4
 * layers by default).
 */
using System.Collections.Generic;
using UnityEngine;

namespace HUDUber
{
    /// <summary>
    /// MeshUI 配置 ScriptableObject
    /// </summary>
    [CreateAssetMenu(fileName = "MeshUIConfig", menuName = "MeshUI/Config")]
    public class MeshUIConfig : ScriptableObject
    {
        [Header("背景纹理")]
        [Tooltip("透明背景纹理，用于图集初始化")]
        public string transparentBgPath = "meshui_transparent_texture.png";

        [Header("Prefab 列表")]
        [Tooltip("所有需要加载的 Prefab")]
        public List<MeshUIPrefabConfig> prefabs = new List<MeshUIPrefabConfig>();

        [Header("运行时配置")]
        [Tooltip("图集最大数量")]
        public int maxAtlasCount = 2;
        [Tooltip("Texture2DArray 层数")]
        public int textureArrayLayers = 4;
    }

    /// <summary>
    /// Prefab 配置结构
    /// </summary>
    [System.Serializable]
    public class MeshUIPrefabConfig
    {
        /// <summary>
        /// index, path and displayName form one serializable entry of MeshUIConfig.prefabs.
        /// </summary>
        [Tooltip("Prefab 索引（对应 Lua 枚举）")]
        public int index;
        [Tooltip("Prefab 资源路径")]
        public string path;
        [Tooltip("Prefab 类型名称（调试用）")]
        public string displayName;
    }
}
