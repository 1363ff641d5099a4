using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

namespace Obf_H {
  /// <summary>
  /// 动态图集扩展包
  /// </summary>
  public static class DynamicAtlasExtensions {
    /// <summary>
    /// 图集使用多少个channel分割纹理
    /// </summary>
    public const int AtlasChannelCount = 1;

    /// <summary>
    /// 图集默认尺寸
    /// </summary>
    public const DynamicAtlas.ATLAS_SIZE DefaultAtlasSize = DynamicAtlas.ATLAS_SIZE.SIZE_256;

    /// <summary>
    /// 图集最大尺寸
    /// </summary>
    public const DynamicAtlas.ATLAS_SIZE MaxAtlasSize = DynamicAtlas.ATLAS_SIZE.SIZE_4096;

    /// <summary>
    /// 当前设备是否支持纹理拷贝操作
    /// </summary>
    public static bool IsCopyTextureSupported => SystemInfo.copyTextureSupport != CopyTextureSupport.None;

    /// <summary>
    /// Vector2 转 Vector2 Int
    /// </summary>
    public static Vector2Int ToVector2Int(this Vector2 value) {
      // The casts truncate toward zero, so (2.9, -1.7) becomes (2, -1), not the nearest integers.
      return new Vector2Int((int)value.x, (int)value.y);
    }

    /// <summary>
    /// Vector2Int 转 Vector2
    /// </summary>
    public static Vector2 ToVector2(this Vector2Int value) {
      return new Vector2(value.x, value.y);
    }

    /// <summary>
    /// Rect 转 Rect Int
    /// </summary>
    public static RectInt ToRectInt(this Rect value) {
      // Each field is truncated on its own, so (0.5, 0.5, 10.9, 10.9) becomes (0, 0, 10, 10) and
      // the far edge can move by almost one pixel.
      return new RectInt((int)value.x, (int)value.y, (int)value.width, (int)value.height);
    }

    /// <summary>
    /// <see cref="RectInt"/>转<see cref="Rect"/>
    /// </summary>
    public static Rect ToRect(this RectInt value) {
      return new Rect(value.x, value.y, value.width, value.height);
    }

    #region 动态图集管理器扩展函数

    /// <summary>
    /// 设置Unity RawImage的动态图片
    /// </summary>
    /// <param name="rawImage">目标RawImage</param>
    /// <param name="textureKey">图片引用键的键值</param>
    /// <param name="atlasKey">动态图集引用键的键值</param>
    /// <returns>
    /// 动态图集尚未创建则返回 <c>false</c> ，成功返回 <c>true</c>
    /// </returns>
    public static bool SetDynamicTexture(this RawImage rawImage, string textureKey, int atlasKey) {
      // All these extension methods forward to the DynamicAtlasManager singleton, so they depend
      // on that instance existing when they are called.
      return DynamicAtlas.DynamicAtlasManager.Instance.Obf_lhA(rawImage, textureKey, atlasKey);
    }

    /// <summary>
    /// 设置<see cref="RawImage"/>图片，同时决定是否创建图集
    /// </summary>
    /// <typeparam name="T">图片引用键键值类型</typeparam>
    /// <param name="rawImage">目标<see cref="RawImage"/>对象</param>
    /// <param name="atlasKey">动态图集引用键的键值</param>
    /// <param name="textureKey">图片的引用键的键值</param>
    /// <returns>
    /// 动态图集尚未创建则返回 <c>false</c> ，成功返回 <c>true</c>
    /// </returns>
    public static bool SetDynamicTextureInAtlas<T>(this RawImage rawImage, string atlasKey, T textureKey) {
      // The atlas key here is a string and the texture key is generic, the reverse of
      // SetDynamicTexture, so the two overloads cannot be confused.
      return DynamicAtlas.DynamicAtlasManager.Instance.Obf_LhA(rawImage, atlasKey, textureKey);
    }

    /// <summary>
    /// 清除动态图集引用资源释放通知
    /// </summary>
    public static void ClearDynamicTextureRef(this RawImage rawImage) {
      // This drops the manager's record for the component, so later atlas refreshes no longer
      // update it.
      DynamicAtlas.DynamicAtlasManager.Instance.Obf_HhA(rawImage);
    }

    /// <summary>
    /// 设置Unity Image的动态图片
    /// </summary>
    public static bool SetDynamicTexture(this Image image, string textureKey, int atlasKey) {
      // Image uses the same manager entry point as RawImage; the manager decides how the slot is
      // applied to each component type.
      return DynamicAtlas.DynamicAtlasManager.Instance.Obf_lhA(image, textureKey, atlasKey);
    }

    /// <summary>
    /// 设置<see cref="Image"/>图片，同时决定是否创建图集
    /// </summary>
    /// <typeparam name="T">图片引用键键值类型</typeparam>
    /// <param name="image">目标的<see cref="Image"/>对象</param>
    /// <param name="atlasKey">动态图集引用键的键值</param>
    /// <param name="textureKey">图片引用键的键值</param>
    /// <returns>
    /// 动态图集尚未创建则返回 <c>false</c> ，成功返回 <c>true</c>
    /// </returns>
    public static bool SetDynamicTextureInAtlas<T>(this Image image, string atlasKey, T textureKey) {
      return DynamicAtlas.DynamicAtlasManager.Instance.Obf_LhA(image, atlasKey, textureKey);
    }

    /// <summary>
    /// 清除动态图集引用资源释放通知
    /// </summary>
    public static void ClearDynamicTextureRef(this Image image) {
      DynamicAtlas.DynamicAtlasManager.Instance.Obf_HhA(image);
    }

    /// <summary>
    /// 设置Unity SpriteRender的动态图片
    /// </summary>
    public static bool SetDynamicTexture(this SpriteRenderer spriteRenderer, string textureKey, int atlasKey) {
      // SpriteRenderer is handled by the same manager path as the UI components.
      return DynamicAtlas.DynamicAtlasManager.Instance.Obf_lhA(spriteRenderer, textureKey, atlasKey);
    }

    /// <summary>
    /// 设置<see cref="SpriteRenderer"/>图片，同时决定是否创建图集
    /// </summary>
    /// <typeparam name="T">图片引用键键值类型</typeparam>
    /// <param name="spriteRenderer">目标<see cref="SpriteRenderer"/>对象</param>
    /// <param name="atlasKey">动态图集引用键的键值</param>
    /// <param name="textureKey">图片引用键的键值</param>
    /// <returns>
    /// 动态图集尚未创建则返回 <c>false</c> ，成功返回 <c>true</c>
    /// </returns>
    public static bool SetDynamicTextureInAtlas<T>(this SpriteRenderer spriteRenderer, string atlasKey, T textureKey) {
      return DynamicAtlas.DynamicAtlasManager.Instance.Obf_LhA(spriteRenderer, atlasKey, textureKey);
    }

    /// <summary>
    /// 清除动态图集引用资源释放通知
    /// </summary>
    public static void ClearDynamicTextureRef(this SpriteRenderer spriteRenderer) {
      DynamicAtlas.DynamicAtlasManager.Instance.Obf_HhA(spriteRenderer);
    }

    #endregion
  }
}
