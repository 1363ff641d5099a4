using System;
using UnityEngine;
using UnityEngine.UI;

namespace Obf_H {
  /// <summary>
  /// 碎纹理按引用的追溯器，主要用于碎纹理合批操作的组织机构和数据的收集、统合和刷新。
  /// </summary>
  /// <remarks>
  /// <para>请不要直接使用此对象，除非你想跟动态图集一样做个对象池……</para>
  /// </remarks>
  public abstract class BatchMergeItem : IDisposable {
    /// <summary>
    /// 碎纹理合批的管理类，确保合批管理器被释放之前所得到的引用不会被释出。
    /// </summary>
    private Obf_TC _BatchMerge;

    /// <summary>
    /// 将图集中索引处的纹理应用到引用对象上
    /// </summary>
    public abstract void Apply(DynamicAtlas.IRuntimeAtlas atlas, int index);

    /// <summary>
    ///  获取调试字符串
    /// </summary>
    /// <returns></returns>
    public abstract string GetDebugString();

    /// <summary>
    /// 该引用的合批管理器
    /// </summary>
    public Obf_TC Merger => _BatchMerge;

    /// <summary>
    /// 绑定合批器
    /// </summary>
    /// <param name="mgr">绑定的合批器，可以是<c>null</c>，此情况下将解除绑定。</param>
    public void Bind(Obf_TC mgr) {
      _BatchMerge = mgr;
    }

    private const string PathSeparator = " >";

    public static string BuildPathString(Transform tran, string info) {
      System.Text.StringBuilder builder = new();
      // The path is built by inserting each parent name at the front, so for root/panel/icon the
      // result is "root >panel >icon".
      do {
        builder.Insert(0, tran.gameObject.name);
        tran = tran.parent;
        if (tran != null) {
          builder.Insert(0, PathSeparator);
        }
      } while (tran);

      builder.Insert(0, $"    {info}: ");
      return builder.ToString();
    }

    /// <summary>
    /// 碎纹理合批器释放时调用此函数
    /// </summary>
    public virtual void Dispose() {
      // 清除合批的引用。
      _BatchMerge = null;
    }
  }

  /// <summary>
  /// 使用<see cref="Image"/>引用动态贴图的碎纹理引用。
  /// </summary>
  /// <remarks>
  /// <para>此类型的引用仅仅提供以<see cref="Sprite"/>为单位的动态图集引用。</para>
  /// </remarks>
  public class ImageBatchMergeItem : BatchMergeItem {
    /// <summary>
    /// 要操作的UI
    /// </summary>
    private Image _Image;

    /// <summary>
    /// UI是否已经被销毁
    /// </summary>
    private bool _Destroyed;

    /// <summary>
    /// 创建动态图集合批合并引用
    /// </summary>
    /// <param name="image">要引用的碎纹理控件。</param>
    public ImageBatchMergeItem(Image image) {
      _Image = image;
    }

    public override void Apply(DynamicAtlas.IRuntimeAtlas atlas, int index) {
      // Equals(null) catches Unity objects that have been destroyed but whose C# reference is not
      // null yet.
      if (_Image == null || _Image.Equals(null)) {
        // Only the Image item tracks destruction; Refresh removes an item only when this flag is
        // set.
        _Destroyed = true;
        return;
      }

      // 动态图集必须被创建了
      if (atlas is Texture2DAtlasBase sprAtlas) {
        _Image.sprite = sprAtlas.UTSprites_Get(index);
      } else {
        // When the atlas is not a sprite atlas the sprite is cleared instead of being left
        // pointing at old data.
        _Image.sprite = null;
      }
    }

    /// <summary>
    /// 判断当前引用是否已经丢失。
    /// </summary>
    /// <returns></returns>
    public bool IsDestroyed() {
      return _Destroyed;
    }

    /// <summary>
    /// 释放合批索引
    /// </summary>
    public override void Dispose() {
      base.Dispose();
      _Image = null;
    }

    /// <summary>
    /// 获取调试字符串
    /// </summary>
    /// <returns></returns>
    public override string GetDebugString() {
      if (_Image == null || _Image.Equals(null)) {
        return "Image: [Destroyed]";
      }

      return BuildPathString(_Image.transform, _Image.GetType().Name);
    }
  }

  /// <summary>
  /// 使用<see cref="RawImage"/>引用动态贴图的碎纹理引用。
  /// </summary>
  /// <remarks>
  /// <para>此类型的引用仅仅提供以<see cref="Rect"/>为单位的动态图集引用。</para>
  /// </remarks>
  public class RawImageBatchMergeItem : BatchMergeItem {
    /// <summary>
    /// 要操作的UI
    /// </summary>
    private RawImage _RawImage;

    /// <summary>
    /// 创建动态图集合批合并引用
    /// </summary>
    /// <param name="rawImage">要引用的碎纹理控件。</param>
    public RawImageBatchMergeItem(RawImage rawImage) {
      _RawImage = rawImage;
    }

    public override void Apply(DynamicAtlas.IRuntimeAtlas atlas, int index) {
      // 动态图集必须被创建了
      if (atlas is RenderTextureAtlas rectAtlas) {
        var uv = rectAtlas.UTGetUV(index);
        // An invalid index leaves the texture and uvRect unchanged, so the RawImage keeps its
        // previous image.
        if (uv != null) {
          _RawImage.texture = atlas.Texture;
          _RawImage.uvRect = uv.Value;
        }
      } else {
        _RawImage.texture = null;
      }
    }

    /// <summary>
    /// 获取调试字符串
    /// </summary>
    /// <returns></returns>
    public override string GetDebugString() {
      return BuildPathString(_RawImage.transform, _RawImage.GetType().Name);
    }

    /// <summary>
    /// 释放合批索引
    /// </summary>
    public override void Dispose() {
      base.Dispose();
      _RawImage = null;
    }
  }

  /// <summary>
  /// 使用<see cref="SpriteRenderer"/>引用动态贴图的碎纹理引用
  /// </summary>
  public class SpriteRendererBatchMergeItem : BatchMergeItem {
    /// <summary>
    /// 精灵渲染器控件
    /// </summary>
    private SpriteRenderer _Sprite;

    /// <summary>
    /// 创建动态图集合批索引
    /// </summary>
    /// <param name="sprite">要引用的碎纹理控件</param>
    public SpriteRendererBatchMergeItem(SpriteRenderer sprite) {
      _Sprite = sprite;
    }

    public override void Apply(DynamicAtlas.IRuntimeAtlas atlas, int index) {
      // 动态图集必须被创建了
      if (atlas is Texture2DAtlasBase sprAtlas) {
        // This uses no destroyed check, unlike the Image item, so a destroyed renderer is never
        // removed by Refresh.
        _Sprite.sprite = sprAtlas.UTSprites_Get(index);
      } else {
        _Sprite.sprite = null;
      }
    }

    /// <summary>
    /// 获取调试字符串
    /// </summary>
    /// <returns></returns>
    public override string GetDebugString() {
      return BuildPathString(_Sprite.transform, _Sprite.GetType().Name);
    }

    /// <summary>
    /// 释放合批索引
    /// </summary>
    public override void Dispose() {
      base.Dispose();
      _Sprite = null;
    }
  }

  /// <summary>
  /// 一个更加简单的图集实现
  /// </summary>
  public sealed class SimpleKeyedDynamicAtlas<T> : KeyedDynamicAtlas<T> {
    /// <summary>
    /// 创建图集同时创建和绑定一个空的引用
    /// </summary>
    /// <param name="name">要使用的图集名称</param>
    /// <param name="boxPackerType">图集使用的打包器</param>
    /// <remarks>
    /// <para>使用<see cref="RenderTextureAtlas"/>作为底层图集，自定义图集可以使用其它构造函数</para>
    /// </remarks>
    public SimpleKeyedDynamicAtlas(string name, DynamicAtlas.BOX_PACKER_TYPE boxPackerType = DynamicAtlas.BOX_PACKER_TYPE.GreedyCol)
        : base(new RenderTextureAtlas(name, boxPackerType)) {
    }
  }
}
