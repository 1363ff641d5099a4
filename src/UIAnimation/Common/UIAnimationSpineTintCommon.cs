/*
 * Clones Spine render-texture page materials so a SkeletonGraphic can be tinted without editing
 * the materials it starts with, and puts the originals back when the last user is done.
 * UIAnimationSpineTintRenderTextureRegistry keeps one reference-counted
 * RenderTextureMaterialBackup per SkeletonGraphic. The first TryAddRefCount saves color, shader
 * passes and page/material pairs and swaps in clones; later calls only raise the count.
 * TryRemoveRefCount restores everything when the count reaches zero. Clones come from, and go back
 * to, a small static queue in UIAnimationSpineTintCommon, so adds and removes must be paired per
 * graphic.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine.Unity.Examples;

namespace UIAnimation.Common {
	/// <summary>
	/// Spine Tint 的公共逻辑：负责在 SkeletonGraphic 或 skeletonRenderTexture 上克隆所需材质
	/// </summary>
	public static class UIAnimationSpineTintCommon {
        /// <summary>
        ///  【临时方案】 公共缓存，临时申明
        /// </summary>
		private static readonly Queue<Material>  scTempCache           = new Queue<Material>();
		/// <summary>
		/// This is the upper bound on pooled materials: once the queue holds this many (5),
		/// returned materials are destroyed instead of kept.
		/// </summary>
		private static readonly int              sc_Const_TempMatCount = 5;
		
		/// <summary>
		/// A pooled material is recycled by switching its shader to the source's and copying the
		/// source's properties over it; with an empty pool a fresh copy is made. Either way the
		/// caller owns the result and should hand it back through ReturnMaterialIntoCache.
		/// </summary>
		internal static Material GetMaterialFromCache(Material kSource) {
			if (scTempCache.Count > 0) {
				Material pkMaterial = scTempCache.Dequeue();
				pkMaterial.shader = kSource.shader;
				pkMaterial.CopyPropertiesFromMaterial(kSource);
				return pkMaterial;
			}
			return new Material(kSource);
		}

		internal static void ReturnMaterialIntoCache(Material pkMaterial) {
			if (pkMaterial         == null) { return; }
			// Null is ignored. With 5 materials already queued, a sixth is destroyed immediately
			// rather than kept.
			if (scTempCache.Count < sc_Const_TempMatCount) {
				scTempCache.Enqueue(pkMaterial);
			} else {
				Object.DestroyImmediate(pkMaterial);
			}
		}
	}

	/// <summary>
	/// Tint 需要缓存的原始值
	/// </summary>
	public struct RenderTextureMaterialBackup {
		public SkeletonGraphicRenderTexture renderTexture;
		public Color                       originalColor;
		public int[]                       originalPasses;

		/// <summary>
		/// 原始页面材质对及当前页共享材质列表
		/// </summary>
		public List<SkeletonGraphicRenderTexture.TextureMaterialPair> originalPairs;
		public List<Material>                                         sharedMaterials;
		/// <summary>
		/// Counts TryAddRefCount calls not yet matched by TryRemoveRefCount. Because the backup is
		/// a struct, the registry writes the changed copy back into its dictionary every time the
		/// count moves.
		/// </summary>
		public int                                                    RefCount;
	}

	/// <summary>
	/// 全局单一实例工具类：为同一个 renderTexture target 提供共享的 RT 材质备份
	/// </summary>
	public static class UIAnimationSpineTintRenderTextureRegistry
	{
		/// <summary>
		/// Keyed by the SkeletonGraphic rather than the render-texture component, so all callers on
		/// the same graphic share one backup and one set of clones.
		/// </summary>
		private static readonly Dictionary<SkeletonGraphic, RenderTextureMaterialBackup> s_tEntries
			= new Dictionary<SkeletonGraphic, RenderTextureMaterialBackup>();

		/// <summary>
		/// 尝试增加 RT 材质备份对象的引用计数（已存在则直接 ++）
		/// </summary>
		public static List<Material> TryAddRefCount(SkeletonGraphic kSpineGraph) {
			if (kSpineGraph == null) {
				return null;
			}
			
			// Without a SkeletonGraphicRenderTexture beside the graphic, nothing is registered and
			// null is returned.
			SkeletonGraphicRenderTexture kRenderTexture = kSpineGraph.GetComponent<SkeletonGraphicRenderTexture>();
			if (kRenderTexture == null) {
				return null;
			}

			// An existing entry only has its count raised; e.g. a second caller on the same
			// graphic moves RefCount from 1 to 2 and gets the same clone list as the first.
			if (s_tEntries.TryGetValue(kSpineGraph, out var oldEntry)) {
				oldEntry.RefCount++;
				s_tEntries[kSpineGraph] = oldEntry;
				return oldEntry.sharedMaterials;
			}

			// 首次备份：缓存原始数据
			var entry = new RenderTextureMaterialBackup {
				renderTexture   = kRenderTexture,
				originalColor   = kRenderTexture.color,
				originalPasses  = kRenderTexture.shaderPasses,
				RefCount        = 1
			};

			// 替换材质：克隆 meshRendererMaterialForTexture 中每个页面绑定的材质，避免修改共享实例
			var pairs               = kRenderTexture.meshRendererMaterialForTexture;
			// The saved list is a copy taken before the live list is edited in place below, so it
			// still holds the original page materials for the restore.
			entry.originalPairs      = new List<SkeletonGraphicRenderTexture.TextureMaterialPair>(pairs);
			
			var kGraphicMaterial = ((Graphic)kSpineGraph).material;
			var keepCanvasGroupCompatible = false;
			// If the graphic's own material has _CANVAS_GROUP_COMPATIBLE enabled, each clone gets
			// that keyword too.
			if (kGraphicMaterial != null) {
				 keepCanvasGroupCompatible = kGraphicMaterial.IsKeywordEnabled("_CANVAS_GROUP_COMPATIBLE");
			}

			entry.sharedMaterials = new List<Material>();
			for (int i = 0; i < pairs.Count; i++) {
				var pair   = pairs[i];
				var shared = UIAnimationSpineTintCommon.GetMaterialFromCache(pair.material);
				if (keepCanvasGroupCompatible) {
					shared.EnableKeyword("_CANVAS_GROUP_COMPATIBLE");
				}
				entry.sharedMaterials.Add(shared);
				// Each pair is replaced in the component's own list, keeping its texture but
				// pointing at the clone.
				pairs[i] = new SkeletonGraphicRenderTexture.TextureMaterialPair(pair.texture, shared);
			}

			s_tEntries[kSpineGraph] = entry;
			return entry.sharedMaterials;
		}

		/// <summary>
		/// 减少 RT 材质备份对象的引用计数，归零时存放到缓存池
		/// </summary>
		public static void TryRemoveRefCount(SkeletonGraphic kSpineGraph) {
			if (kSpineGraph == null) {
				return;
			}
			if (!s_tEntries.TryGetValue(kSpineGraph, out var entry)) {
				return;
			}
			
			entry.RefCount--;
			// Only the last matching remove restores. With RefCount 2, the first call leaves 1 and
			// writes the entry back. The second reaches 0, restores color, passes and pairs, pools
			// the clones and drops the entry.
			if (entry.RefCount <= 0) {
				// 恢复原始数据
				var rt = entry.renderTexture;
				if (rt != null) {
					rt.color = entry.originalColor;
					if (entry.originalPasses != null) {
						rt.shaderPasses = entry.originalPasses;
					}
					if (entry.originalPairs != null) {
						var dstList = rt.meshRendererMaterialForTexture;
						// The live list is cleared and refilled rather than replaced, so the
						// component keeps the same list object.
						dstList.Clear();
						dstList.AddRange(entry.originalPairs);
					}
				}
				// 释放克隆材质至缓存池
				if (entry.sharedMaterials != null) {
					for (int i = 0; i < entry.sharedMaterials.Count; i++) {
						UIAnimationSpineTintCommon.ReturnMaterialIntoCache(entry.sharedMaterials[i]);
					}
				}
				s_tEntries.Remove(kSpineGraph);
			}
			else {
				s_tEntries[kSpineGraph] = entry;
			}
		}

		/// <summary>
		/// 公开接口：从 target 获取对应的 SkeletonGraphicRenderTexture（不存在时返回 null）
		/// 优先用于“只改颜色不改 shader 参数”，避免开销
		/// </summary>
		public static SkeletonGraphicRenderTexture GetRenderTextureMaterial(SkeletonGraphic kSpineGraph) {
			if (kSpineGraph == null) {
				return null;
			}
			// Returns the component only while an entry is registered, unlike IsRenderTextureMode,
			// which checks only that the component exists.
			if (s_tEntries.TryGetValue(kSpineGraph, out var entry)) {
				return entry.renderTexture;
			}
			return null;
		}

		/// <summary>
		/// 公开接口：从 target 获取对应的 共享材质队列（不存在时返回 null）
		/// 优先用于“动态修改 shader 参数”时使用
		/// </summary>
		public static List<Material> GetRenderTextureSharedMaterial(SkeletonGraphic kSpineGraph) {
			if (kSpineGraph == null) {
				return null;
			}
			
			// 只改颜色的话应该走 GetRenderTextureMaterial 这里不切材质就不处理
			if (s_tEntries.TryGetValue(kSpineGraph, out var entry)) {
				return entry.sharedMaterials;
			}

			return null;
		}

		/// <summary>
		/// 是否正在使用 Graph，实际上判断这个组件是否存在
		/// </summary>
		public static bool IsRenderTextureMode(SkeletonGraphic kSpineGraph) {
			if (kSpineGraph == null) {
				return false;
			}
			
			var kRenderTexture = kSpineGraph.GetComponent<SkeletonGraphicRenderTexture>();
			return kRenderTexture != null;
		}
	}

}
