/*
 * Implementers expose a runtime atlas, take one merge item back out, and release resources through
 * Dispose.
 */
using System;

namespace Obf_H {
  /// <summary>
  /// 碎纹理合批器：把碎纹理引用合并到一个动态图集，图集变化时重新应用。
  /// </summary>
  public interface Obf_TC : IDisposable {
    DynamicAtlas.IRuntimeAtlas Atlas { get; }

    void Unmerge(BatchMergeItem item);
  }
}
