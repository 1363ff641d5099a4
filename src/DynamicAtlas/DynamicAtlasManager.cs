/*
 * Adds textures by string key to a default atlas that is created on first use, and returns each
 * texture's index; GetAtlasTextureRect reads the same default atlas by that index. Obf_PhA turns a
 * resource handle into a Texture2D, taken from a Sprite or used directly, and adds it to a named
 * atlas. It then passes the Image, the atlas key and the texture name to Obf_LhA and returns
 * whatever sprite the Image ends up with. Obf_qhA forwards a non-null Image to Obf_HhA.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using HappyEngine;
using HappyEngine.Base;
using UnityEngine;
using UnityEngine.UI;

namespace DynamicAtlas {
  /// <summary>
  /// 动态图集管理器。
  /// </summary>
  [LuaWhiteList]
  public partial class DynamicAtlasManager : SingletonMonoBehaviour<DynamicAtlasManager> {
    /// <summary>
    /// 动态图集的Shader (在不支持 Texture2d `copytex` 的平台上使用)
    /// </summary>
    private const string DrawTextureShaderName = "UI/VTDrawTexture";

    /// <summary>
    /// 当前设备是否支持纹理拷贝操作
    /// </summary>
    private bool _IsCopyTextureSupported;

    /// <summary>
    /// 自定义合图，作为参数仅传递引用
    /// </summary>
    private Dictionary<string, object> _CustomAtlases;

    /// <summary>
    /// 动态图集的名字，你可以在动态合批时找到它
    /// </summary>
    private const string AtlasTextureName = "MeshUITextureAtlas";

    /// <summary>
    /// 拷贝纹理数据到当前系统的临时纹理
    /// </summary>
    /// <returns>返回临时数据在图集中的索引ID</returns>
    /// <remarks>插入新数据时应当根据返回的索引ID及时更新其<c>uv</c></remarks>
    [LuaExportWhiteList]
    public int Obf_NhA(Texture2D tex, string key) {
      // Only this method creates the default atlas; GetAtlasTextureRect reads it without creating
      // it.
      if (m_kDefaultAtlas == null) {
        CreateDefaultAtlas();
      }

      // A key that is already present returns its old index and tex is ignored, so a second call
      // with key "a" and a different texture still yields the first texture's index.
      int index = m_kDefaultAtlas.IndexOf(key);
      if (index == -1) {
        index = m_kDefaultAtlas.AddTexture(key, tex);
      }

      return index;
    }

    /// <summary>
    /// 获取图集中索引对应的纹理区域
    /// </summary>
    public Rect? GetAtlasTextureRect(int index) {
      return m_kDefaultAtlas.GetTextureRect(index);
    }

    /// <summary>
    /// 使用Sprite资源构造Image动态图集
    /// </summary>
    /// <param name="atlasName">图集名称，用于取得图集键值</param>
    /// <param name="resHandle">资源句柄</param>
    /// <param name="image">套用动态图集的Image</param>
    /// <param name="packerType">图集打包算法，如果对应图集已存在，这里将不起作用</param>
    /// <returns>套用精灵</returns>
    [LuaExportWhiteList]
    public Sprite Obf_PhA(string atlasName, long resHandle, Image image,
                          BOX_PACKER_TYPE packerType = BOX_PACKER_TYPE.GreedyRow) {
      // A handle of 0 counts as no resource, the same as a null image or atlas name.
      if (image == null || atlasName == null || resHandle == 0) {
        return null;
      }

      // 取得资源对象，尝试取得Texture2D类型
      UnityEngine.Object resObj = UT_ResourceUtils.GetObject(resHandle);
      if (resObj == null) {
        GS_Debug.LogError($"LoadSpriteToDynamicAtlas: resHandle {resHandle} 资源无效或已卸载");
        return null;
      }

      Texture2D texture;
      // For a Sprite, the whole texture it sits on is added, not just the sprite's rect.
      if (resObj is Sprite sprite) {
        texture = sprite.texture;
      } else if (resObj is Texture2D tex) {
        texture = tex;
      } else {
        GS_Debug.LogError("LoadSpriteToDynamicAtlas failed: 非法资源类型 " + resObj.name);
        return null;
      }

      // 获取图集键值
      var atlasKey = AddToNamedAtlas(atlasName, packerType, texture);
      if (atlasKey == null) {
        return null;
      }

      // If applying succeeds but the Image still has no sprite, this logs an error and returns
      // that null sprite.
      if (Obf_LhA(image, atlasKey, texture.name)) {
        if (image.sprite == null) {
          GS_Debug.LogError(
              $"LoadSpriteToDynamicAtlas failed: atlas={atlasKey}, tex={texture.name}, handle={resHandle}");
        }

        return image.sprite;
      }

      return null;
    }

    /// <summary>
    /// 清除动态图集引用资源释放通知
    /// </summary>
    [LuaExportWhiteList]
    public void Obf_qhA(Image image) {
      if (image == null) {
        return;
      }

      Obf_HhA(image);
    }

    private static readonly Dictionary<string, Texture2D> _NamedTextures = new();

    private Dictionary<Type, Delegate> _TypeHandlers;
    private Dictionary<Type, Type> _TypeMappings;
  }
}
