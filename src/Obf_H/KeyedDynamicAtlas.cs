using System.Collections.Generic;
using UnityEngine;

namespace Obf_H {

  /// <summary>
  /// 动态纹理拼接图集
  /// </summary>
  /// <remarks>
  /// <para>以键值记录纹理在底层动态图集中的索引。</para>
  /// </remarks>
  public class KeyedDynamicAtlas<T> {
    /// <summary>
    /// 引用关系：纹理的键值，在图集当中的索引
    /// </summary>
    private Dictionary<T, int> _Map;

    /// <summary>
    /// 图集
    /// </summary>
    /// <remarks>
    /// <para>仅允许显式使用构造函数、Release来改变本引用的值，类型自动推断。</para>
    /// </remarks>
    private DynamicAtlas.IRuntimeAtlas _DynAtlas;

    /// <summary>
    /// 释放时是否同时销毁图集
    /// </summary>
    /// <remarks>
    /// <para>仅允许显式使用构造函数来改变本引用的值。</para>
    /// </remarks>
    private bool _AutoDisposeAtlas;

    /// <summary>
    /// 图集引用
    /// </summary>
    public DynamicAtlas.IRuntimeAtlas Atlas => _DynAtlas;

    /// <summary>
    /// 纹理数据列表
    /// </summary>
    private List<Texture2D> _TextureList = new List<Texture2D>();

    /// <summary>
    /// 动态纹理图集构造函数。
    /// </summary>
    /// <param name="dynamicAtlas">动态图集的底层
    /// 一般指<see cref="DynamicAtlas.RUN_TIME_ABLE.Atlas.CompressedRuntimeAtlas"/>或<see cref="RenderTextureAtlas"/></param>
    /// <param name="autoDisposeAtlas">释放时是否同时销毁图集。</param>
    public KeyedDynamicAtlas(DynamicAtlas.IRuntimeAtlas dynamicAtlas, bool autoDisposeAtlas = true) {
      _AutoDisposeAtlas = autoDisposeAtlas;
      _DynAtlas = dynamicAtlas;
      _Map = new Dictionary<T, int>();
      // Every keyed atlas registers with the manager as it is built; Release is the matching
      // unregister.
      DynamicAtlas.DynamicAtlasManager.Instance.Obf_FhA(this);
    }

    /// <summary>
    /// 获取纹理数据在图集中的索引
    /// </summary>
    /// <param name="key">纹理数据的唯一键值</param>
    /// <returns>不小于0表示已经被记录在此图集当中，获取成功</returns>
    /// <remarks>
    /// <para>失败时返回 -1 ，表示在图集的记录当中不存在。</para>
    /// <para>想要查询纹理在图集当中的位置，可以使用其返回值作为参数调用
    /// <see cref="GetTextureRect"/></para>
    /// </remarks>
    public int IndexOf(T key) {
      if (_Map.TryGetValue(key, out var index)) {
        return index;
      }

      return -1;
    }

    /// <summary>
    /// 添加多数据到图集当中
    /// </summary>
    /// <param name="datas">批量数据，不需要排序。</param>
    /// <returns>成功则代表添加成功，索引即为<paramref name="datas"/>的下标</returns>
    /// <remarks>重复的键值会被跳过，并输出错误日志。</remarks>
    public bool SetTextures(AtlasPacking.AtlasTextureItem<T>[] datas) {
      var count = datas.Length;

      // Each SetTextures call replaces the whole contents. A duplicate key is skipped, so each key
      // indexes its texture's position in the list handed to the atlas.
      _Map.Clear();
      _TextureList.Clear();
      for (int i = 0; i < count; i++) {
        var key = datas[i].Key;
        if (_Map.TryGetValue(key, out var existing)) {
          Debug.LogError($"DynamicAtlas key hit:{key} , {existing} > {i}");
        } else {
          _Map[key] = _TextureList.Count;
          _TextureList.Add(datas[i].Texture);
        }
      }

      return _DynAtlas.Add(_TextureList);
    }

    /// <summary>
    /// 添加多数据到图集当中
    /// </summary>
    /// <param name="datas">批量数据，不需要排序。</param>
    /// <returns>成功则代表添加成功，索引即为<paramref name="datas"/>的枚举顺序</returns>
    public bool SetTextures(Dictionary<T, Texture2D> datas) {
      _Map.Clear();
      _TextureList.Clear();
      var index = 0;
      foreach (var pair in datas) {
        // Dictionary enumeration order sets each key's index, so the indices are not stable across
        // different dictionaries.
        _Map[pair.Key] = index;
        _TextureList.Add(pair.Value);
        index++;
      }

      return _DynAtlas.Add(_TextureList);
    }

    /// <summary>
    /// 添加多数据到图集当中
    /// </summary>
    /// <param name="textures">批量数据，不需要排序。</param>
    /// <returns>成功则代表添加成功，索引即为<paramref name="textures"/>的下标</returns>
    public bool SetTextures(Texture2D[] textures) {
      _Map.Clear();
      // Only the map is cleared here; keys registered earlier no longer resolve, though the
      // textures are passed by array position.
      return _DynAtlas.Add(textures);
    }

    /// <summary>
    /// 添加多数据到图集当中
    /// </summary>
    /// <param name="datas">批量数据，不需要排序。</param>
    /// <returns>成功则代表添加成功，索引即为<paramref name="datas"/>的下标</returns>
    /// <remarks>重复的键值会被跳过，并输出错误日志。</remarks>
    public bool SetTextureSizes(AtlasPacking.AtlasSizeItem<T>[] datas) {
      var count = datas.Length;

      _Map.Clear();
      var sizes = new Vector2Int[count];
      for (int i = 0; i < count; i++) {
        var key = datas[i].Key;
        if (_Map.TryGetValue(key, out var existing)) {
          Debug.LogError($"DynamicAtlas key hit:{key} , {existing} > {i}");
        } else {
          _Map[key] = i;
          // A skipped duplicate leaves a zero-size entry at that position in sizes.
          sizes[i] = datas[i].Size;
        }
      }

      return _DynAtlas.Add(sizes);
    }

    /// <summary>
    /// 添加多数据到图集当中
    /// </summary>
    /// <param name="datas">批量数据，不需要排序。</param>
    /// <returns>成功则代表添加成功，索引即为<paramref name="datas"/>的枚举顺序</returns>
    public bool SetTextureSizes(Dictionary<T, Vector2Int> datas) {
      var count = datas.Count;

      _Map.Clear();
      Vector2Int[] sizes = new Vector2Int[count];
      var index = 0;
      foreach (var pair in datas) {
        _Map[pair.Key] = index;
        sizes[index] = pair.Value;
        index++;
      }

      return _DynAtlas.Add(sizes);
    }

    /// <summary>
    /// 添加多数据到图集当中
    /// </summary>
    /// <param name="sizes">批量数据，不需要排序。</param>
    /// <returns>成功则代表添加成功，索引即为<paramref name="sizes"/>的下标</returns>
    public bool SetTextureSizes(Vector2Int[] sizes) {
      _Map.Clear();
      return _DynAtlas.Add(sizes);
    }

    /// <summary>
    /// 按尺寸添加无名纹理区域到图集中
    /// </summary>
    /// <param name="size">纹理尺寸</param>
    /// <returns>返回纹理在图集中的位置</returns>
    public int AddTextureSize(Vector2Int size) {
      // The region added here is not recorded in _Map, so it can only be reached by the returned
      // index.
      return _DynAtlas.Add(size);
    }

    /// <summary>
    /// 添加纹理数据到动态图集当中，并且记录该纹理的键值在本图集当中
    /// </summary>
    /// <param name="key">纹理数据唯一的键值</param>
    /// <param name="tex">纹理数据</param>
    /// <returns>
    /// 成功，返回纹理在动态图集当中的编号，
    /// 失败，返回 <c>-1</c> 。
    /// </returns>
    /// <remarks>
    /// <para>如果键值在本图集当中已经存在，将输出错误日志并返回 <c>-1</c> 。</para>
    /// </remarks>
    public int AddTexture(T key, Texture2D tex) {
      if (!_Map.ContainsKey(key)) {
        var index = _DynAtlas.Add(tex);
        if (index >= 0) {
          _Map.Add(key, index);
          return index;
        }
      } else {
        Debug.LogError($"DynamicAtlas key hit:{key}");
      }

      return -1;
    }

    /// <summary>
    /// 添加未命名的，无引用的数据到图集当中
    /// </summary>
    /// <param name="texture">纹理数据</param>
    /// <returns>
    /// 返回添加到图集当中的绝对索引
    /// <c>-1</c>表示失败。
    /// </returns>
    public int AddUnnamedTexture(Texture2D texture) {
      return _DynAtlas.Add(texture);
    }

    /// <summary>
    /// 删除纹理数据
    /// </summary>
    /// <param name="key">纹理数据的键</param>
    /// <returns>
    /// 成功返回 <c>true</c> ，
    /// 失败原因包括：纹理在本图集中不存在、已经被标记删除。
    /// </returns>
    public bool Remove(T key) {
      // A missing key passes -1 to the atlas removal call.
      return _DynAtlas.Remove(IndexOf(key));
    }

    /// <summary>
    /// 删除索引处的纹理
    /// </summary>
    /// <param name="index">纹理在动态图集当中的索引</param>
    /// <returns>
    /// 成功返回 <c>true</c> ，
    /// 失败原因包括：纹理在本图集中不存在、已经被标记删除
    /// </returns>
    public bool RemoveAt(int index) {
      return _DynAtlas.Remove(index);
    }

    /// <summary>
    /// 清除图集纹理数据操作
    /// </summary>
    public void Clear() {
      _DynAtlas.Reset();
      _Map.Clear();
    }

    /// <summary>
    /// 更新动态图集当中指定键值的纹理数据
    /// </summary>
    /// <param name="key">纹理数据的键值</param>
    /// <param name="tex">数据源纹理，需要与数据格式兼容</param>
    /// <remarks>使用键值而不是使用序号来更新是比较安全的。</remarks>
    /// <returns>更新图集是否成功，即键值是否指向了有效的纹理索引。</returns>
    public bool UpdateTexture(T key, Texture tex) {
      return UpdateTextureAt(IndexOf(key), tex);
    }

    /// <summary>
    /// 更新动态图集当中指定索引的纹理数据
    /// </summary>
    /// <param name="index">纹理的索引值</param>
    /// <param name="tex">数据源贴图，需要与数据格式兼容</param>
    /// <returns>更新图集是否成功，即索引是否有效</returns>
    public bool UpdateTextureAt(int index, Texture tex) {
      return _DynAtlas.Set(index, tex);
    }

    /// <summary>
    /// 释放对象，从已经引用当前动态图集的图集管理器当中脱离出来。
    /// 但不一定会引发图集的销毁。
    /// </summary>
    public void Release() {
      // Unregistering happens even when the atlas is not disposed; with autoDisposeAtlas false the
      // caller still owns the atlas.
      DynamicAtlas.DynamicAtlasManager.Instance.Obf_ghA(this);
      if (_AutoDisposeAtlas) {
        _DynAtlas?.Dispose();
      }

      _DynAtlas = null;
      // After Release, _Map is null, so IndexOf and the other methods throw.
      _Map = null;
    }

    /// <summary>
    /// 获取索引处纹理在图集中的区域
    /// </summary>
    public Rect? GetTextureRect(int index) {
      // Only the two known atlas types can return a rect; any other type gives null.
      if (_DynAtlas is RenderTextureAtlas rectAtlas) {
        return rectAtlas.UTGetUV(index);
      } else if (_DynAtlas is DynamicAtlas.RUN_TIME_ABLE.Atlas.CompressedRuntimeAtlas packAtlas) {
        return packAtlas.GetUV(index);
      }

      return null;
    }
  }
}
