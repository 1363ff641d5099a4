/*
 * Keeps four registries: runtime atlases, keyed atlases, one batch merger per atlas, and one merge
 * item per component. Obf_LhA and Obf_lhA find a keyed atlas and the texture's index in it, then
 * pass them to Merge. Merge creates the component's merge item and the atlas's merger the first
 * time they are needed. Obf_HhA undoes one component's merge, while Obf_ghA and Uninit release
 * whole mergers along with the items bound to them.
 */
using System.Collections.Generic;
using HappyEngine.Base;
using Obf_H;
using UnityEngine;
using UnityEngine.UI;

namespace DynamicAtlas {
  public partial class DynamicAtlasManager : SingletonMonoBehaviour<DynamicAtlasManager> {
    /// <summary>
    /// 默认的动态图集，由<see cref="CreateDefaultAtlas"/>创建
    /// </summary>
    private KeyedDynamicAtlas<string> m_kDefaultAtlas;

    /// <summary>
    /// 所有存活的动态图集底层
    /// </summary>
    private readonly List<IRuntimeAtlas> _Atlases = new List<IRuntimeAtlas>();

    /// <summary>
    /// 所有存活的键值图集；整数图集键值即其在此列表中的位置，释放后位置留空。
    /// </summary>
    private readonly List<object> _KeyedAtlases = new List<object>();

    /// <summary>
    /// 每个图集的合批器
    /// </summary>
    private readonly Dictionary<IRuntimeAtlas, BatchMerger<IRuntimeAtlas>> _Mergers = new Dictionary<IRuntimeAtlas, BatchMerger<IRuntimeAtlas>>();

    /// <summary>
    /// 每个控件的碎纹理引用
    /// </summary>
    private readonly Dictionary<Component, BatchMergeItem> _MergeItems = new Dictionary<Component, BatchMergeItem>();

    /// <summary>
    /// 启动时初始化：RenderTextureAtlas 以 Blit 绘制时使用的材质。
    /// </summary>
    public void Obf_bhA() {
      RenderTextureAtlas.Init(Shader.Find(DrawTextureShaderName));
    }

    /// <summary>
    /// 创建默认的动态图集
    /// </summary>
    private void CreateDefaultAtlas() {
      m_kDefaultAtlas = new SimpleKeyedDynamicAtlas<string>(AtlasTextureName);
    }

    public void RegisterAtlas(IRuntimeAtlas atlas) {
      _Atlases.Add(atlas);
    }

    public void UnregisterAtlas(IRuntimeAtlas atlas) {
      _Atlases.Remove(atlas);
    }

    public void Obf_FhA<T>(KeyedDynamicAtlas<T> atlas) {
      _KeyedAtlases.Add(atlas);
    }

    /// <summary>
    /// 注销键值图集，同时释放其合批器。
    /// </summary>
    public void Obf_ghA<T>(KeyedDynamicAtlas<T> atlas) {
      int position = _KeyedAtlases.IndexOf(atlas);
      if (position >= 0) {
        // The slot is nulled, not removed, so later atlases keep the positions that Obf_lhA takes
        // as integer keys; freeing position 1 of three leaves the third at index 2.
        _KeyedAtlases[position] = null;
      }
      if (atlas.Atlas != null) {
        // ReleaseMerger also forgets every component item that was bound to this atlas's merger.
        ReleaseMerger(atlas.Atlas);
      }
    }

    /// <summary>
    /// 以名字取得（没有则创建）Texture2D 图集，并以纹理名为键值放入纹理。
    /// </summary>
    /// <returns>图集键值（图集名），纹理放不进图集时返回<c>null</c></returns>
    private string AddToNamedAtlas(string atlasName, BOX_PACKER_TYPE packerType, Texture2D texture) {
      var atlas = FindAtlas<string>(atlasName) ?? new Texture2DDynamicAtlas<string>(atlasName, packerType);
      // A texture whose name is already present counts as success without being added again;
      // AddTexture returning below zero means it did not fit.
      if (atlas.IndexOf(texture.name) < 0 && atlas.AddTexture(texture.name, texture) < 0) {
        return null;
      }
      return atlasName;
    }

    /// <summary>
    /// 把图集键值为<paramref name="atlasKey"/>的图集中键值为<paramref name="textureKey"/>的纹理应用到控件上。
    /// </summary>
    /// <returns>图集尚未创建或其中没有该纹理时返回<c>false</c></returns>
    public bool Obf_LhA<T>(Component component, string atlasKey, T textureKey) {
      var atlas = FindAtlas<T>(atlasKey);
      // A key missing from the atlas gives an index below zero, which Merge rejects with false.
      return atlas != null && Merge(component, atlas.Atlas, atlas.IndexOf(textureKey));
    }

    /// <summary>
    /// 同<see cref="Obf_LhA{T}"/>，图集以注册顺序的位置指定。
    /// </summary>
    public bool Obf_lhA(Component component, string textureKey, int atlasKey) {
      // An index out of range, a freed null slot, or an atlas keyed by another type all yield
      // null, hence false.
      var atlas = atlasKey >= 0 && atlasKey < _KeyedAtlases.Count ? _KeyedAtlases[atlasKey] as KeyedDynamicAtlas<string> : null;
      return atlas != null && Merge(component, atlas.Atlas, atlas.IndexOf(textureKey));
    }

    /// <summary>
    /// 取消控件的动态图集引用
    /// </summary>
    public void Obf_HhA(Component component) {
      // The item is disposed even when it has no merger to unmerge from.
      if (_MergeItems.Remove(component, out var item)) {
        item.Merger?.Unmerge(item);
        item.Dispose();
      }
    }

    /// <summary>
    /// 释放所有图集及合批器
    /// </summary>
    public override void Uninit() {
      // Loops over a copy, so changes to _Atlases during disposal cannot break the enumeration.
      foreach (var atlas in _Atlases.ToArray()) {
        ReleaseMerger(atlas);
        atlas.Dispose();
      }
      _Atlases.Clear();
      _KeyedAtlases.Clear();
      m_kDefaultAtlas = null;
    }

    private KeyedDynamicAtlas<T> FindAtlas<T>(string atlasName) {
      foreach (var keyed in _KeyedAtlases) {
        // Both the key type T and the name must match; the first match in registration order wins.
        if (keyed is KeyedDynamicAtlas<T> atlas && atlas.Atlas?.Name == atlasName) {
          return atlas;
        }
      }
      return null;
    }

    private bool Merge(Component component, IRuntimeAtlas atlas, int index) {
      if (index < 0) {
        return false;
      }
      // A component already merged into a different atlas is unmerged first and then gets a fresh
      // item.
      if (_MergeItems.TryGetValue(component, out var item) && item.Merger?.Atlas != atlas) {
        Obf_HhA(component);
        item = null;
      }
      if (item == null) {
        item = component switch {
          Image image => new ImageBatchMergeItem(image),
          RawImage rawImage => new RawImageBatchMergeItem(rawImage),
          SpriteRenderer spriteRenderer => new SpriteRendererBatchMergeItem(spriteRenderer),
          _ => null,
        };
        // Components other than Image, RawImage and SpriteRenderer are refused and nothing is
        // stored for them.
        if (item == null) {
          return false;
        }
        _MergeItems[component] = item;
      }
      // Each atlas gets one merger, created the first time any component is merged into it.
      if (!_Mergers.TryGetValue(atlas, out var merger)) {
        _Mergers[atlas] = merger = new BatchMerger<IRuntimeAtlas>(atlas);
      }
      merger.Merge(item, index);
      return true;
    }

    private void ReleaseMerger(IRuntimeAtlas atlas) {
      if (_Mergers.Remove(atlas, out var merger)) {
        // Entries are removed while scanning, so the dictionary is first copied into a list.
        foreach (var pair in new List<KeyValuePair<Component, BatchMergeItem>>(_MergeItems)) {
          if (pair.Value.Merger == merger) {
            _MergeItems.Remove(pair.Key);
          }
        }
        merger.Dispose();
      }
    }
  }
}
