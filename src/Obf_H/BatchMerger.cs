/*
 * Holds one runtime atlas and the items drawing from it. Each item is stored with its atlas index
 * in a dictionary for lookup, and in a list that keeps merge order; Merge and Unmerge keep the two
 * in step. The constructor subscribes Refresh to the atlas's RefreshAction, so each atlas refresh
 * reapplies every item and then drops Image items found destroyed. Dispose unsubscribes and
 * releases both collections.
 */
using System;
using System.Collections.Generic;

namespace Obf_H {
  /// <summary>
  /// 碎纹理种合批器，用于碎纹理收集、以此来减少Material的切换。
  /// </summary>
  /// <remarks>
  /// <para>本质上就是对动态图集的一层封装而已。</para>
  /// </remarks>
  public class BatchMerger<T> : Obf_TC, IDisposable where T : class, DynamicAtlas.IRuntimeAtlas {
    /// <summary>
    /// 动态图集的实现类型
    /// </summary>
    private T _Atlas;

    /// <summary>
    /// 动态图集
    /// </summary>
    /// <remarks>
    /// <para>协变设计，实际类型依赖具体实例化图集类型。</para>
    /// </remarks>
    public DynamicAtlas.IRuntimeAtlas Atlas => _Atlas;

    /// <summary>
    /// 动态图集实例
    /// </summary>
    /// <remarks>
    /// <para>协变设计，实际类型依赖具体实例化图集类型。</para>
    /// </remarks>
    public T AtlasInstance { get => _Atlas; private set => _Atlas = value; }

    /// <summary>
    /// 批处理器的构造
    /// </summary>
    /// <param name="atlas">用于绑定的图集</param>
    public BatchMerger(T atlas) {
      AtlasInstance = atlas;
      _MergedMaps = new Dictionary<BatchMergeItem, int>();
      _MergedList = new List<BatchMergeItem>();
      // The atlas's delegate keeps this merger referenced until Dispose removes the handler.
      atlas.RefreshAction += Refresh;
    }

    /// <summary>
    /// 合并列表，按顺序包含
    /// </summary>
    public IReadOnlyList<BatchMergeItem> MergedItems => _MergedList;

    /// <summary>
    /// 合并一个碎纹理引用
    /// </summary>
    /// <param name="item">要合并的碎纹理引用。</param>
    /// <param name="index">图集中的索引。</param>
    /// <remarks>图集中的索引可以通过<see cref="DynamicAtlas.DynamicAtlasManager.Obf_NhA"/>获取。</remarks>
    public void Merge(BatchMergeItem item, int index) {
      // A known item merged with the same index does nothing. With a new index, only the stored
      // index changes and the item is reapplied: Merge(item, 3) then Merge(item, 5) applies index
      // 5 and leaves the list unchanged.
      if (_MergedMaps.TryGetValue(item, out var oldIndex)) {
        if (oldIndex != index) {
          // 索引已经发生变动，刷新数据
          _MergedMaps[item] = index;
          item.Apply(_Atlas, index);
          return;
        }
      } else {
        // Binding first sets the item's Merger to this object before the item is stored and
        // applied.
        item.Bind(this);
        _MergedMaps.Add(item, index);
        _MergedList.Add(item);
        item.Apply(_Atlas, index);
        return;
      }
    }

    /// <summary>
    /// 刷新所有合并的碎纹理引用
    /// </summary>
    /// <remarks>
    /// <para>已经被销毁的<c>Image</c>引用会被移除并释放。</para>
    /// </remarks>
    protected void Refresh() {
      // 进行一次数据刷新操作
      foreach (var kvp in _MergedMaps) {
        // This pass must run before the scan below, because an Image item only learns that its
        // Image was destroyed inside Apply.
        kvp.Key.Apply(_Atlas, kvp.Value);
      }

      // Items are gathered first because removing entries from the dictionary while enumerating it
      // would throw; the list is only allocated when needed.
      List<BatchMergeItem> destroyedItems = null;
      foreach (var pair in _MergedMaps) {
        // Only Image items are pruned here.
        if (pair.Key is ImageBatchMergeItem imageItem) {
          if (imageItem.IsDestroyed()) {
            if (destroyedItems == null) {
              destroyedItems = new List<BatchMergeItem>();
            }

            destroyedItems.Add(pair.Key);
          }
        }
      }

      // 清除掉
      if (destroyedItems != null) {
        foreach (var item in destroyedItems) {
          // 先移除对合批器的引用
          Unmerge(item);
          item.Dispose();
        }
      }
    }

    /// <summary>
    /// 取消碎纹理的合批引用
    /// </summary>
    /// <param name="item">要取消合批的碎纹理，如果没有，不做任何事件。</param>
    public void Unmerge(BatchMergeItem item) {
      if (_MergedMaps.ContainsKey(item)) {
        item.Bind(null);
        _MergedList.Remove(item);
        _MergedMaps.Remove(item);
      }
    }

    /// <summary>
    /// 测试动态图集是否已经实际清空
    /// </summary>
    public bool IsEmpty() {
      // After Dispose the dictionary is null, so this returns false.
      return _MergedMaps != null && _MergedMaps.Count == 0;
    }

    /// <summary>
    /// 碎纹理合批器释放
    /// </summary>
    public void Dispose() {
      DynamicAtlas.IRuntimeAtlas atlas = Atlas;
      atlas.RefreshAction -= Refresh;
      // Items are not unbound here, so their Merger still refers to this object.
      _MergedMaps.Clear();
      _MergedMaps = null;
      _MergedList.Clear();
      _MergedList = null;

      AtlasInstance = null;
    }

    #region 字段

    /// <summary>
    /// 需要重新刷新的碎纹理列表，用于完成所有的批量更新刷新操作。
    /// </summary>
    /// <remarks>
    /// <para>引用关系：碎纹理引用，在图集当中的索引。</para>
    /// </remarks>
    private Dictionary<BatchMergeItem, int> _MergedMaps;

    /// <summary>
    /// 需要重新刷新的碎纹理列表，用于完成所有的批量更新刷新操作。
    /// 此列表按合并顺序保存，仅用于迭代。
    /// </summary>
    private List<BatchMergeItem> _MergedList;

    #endregion
  }
}
