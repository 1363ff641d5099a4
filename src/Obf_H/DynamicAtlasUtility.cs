/*
 * Works out the atlas texture format once and caches it in a static nullable field until it is
 * reset.
 */
using UnityEngine;

namespace Obf_H {
  /// <summary>
  /// 本文件当中存放与动态图集系统相关的工具方法
  /// </summary>
  public static class DynamicAtlasUtility {
    #region 扩展函数

    /// <summary>
    /// 返回图集使用的纹理格式，结果会被缓存。
    /// </summary>
    /// <returns>返回图集使用的纹理格式</returns>
    public static TextureFormat GetAtlasTextureFormat() {
      if (_CachedTextureFormat.HasValue) {
        return _CachedTextureFormat.Value;
      }

      // The first call always settles on DXT5; no device check is made.
      TextureFormat format = TextureFormat.DXT5;

      _CachedTextureFormat = format;
      return _CachedTextureFormat.Value;
    }

    /// <summary>
    /// 重置缓存的 纹理格式，仅极端调试时使用
    /// </summary>
    public static void ResetCachedTextureFormat() {
      // Clearing the cache makes the next GetAtlasTextureFormat call store the format again.
      _CachedTextureFormat = null;
    }

    #endregion

    #region 字段

    /// <summary>
    /// 图集使用的纹理格式
    /// </summary>
    /// <remarks>首次获取时确定，之后一直使用缓存值。</remarks>
    private static TextureFormat? _CachedTextureFormat;

    #endregion
  }
}
