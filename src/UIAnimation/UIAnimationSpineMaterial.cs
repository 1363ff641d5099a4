/*
 * Animates a tint color and an outline width on a Spine SkeletonGraphic without editing the
 * materials it starts with. OnStartPlay picks a mode by whether a SkeletonGraphicRenderTexture
 * sits on the graphic. In render-texture mode it saves the component's color, shader passes and
 * page/material pairs and swaps each page material for a pooled clone; otherwise it swaps the
 * graphic's material for a pooled clone. Interpolate then lerps the from/to values by progress
 * into the component color or the clone properties. Stop, reset and removal share RestoreState,
 * which puts the originals back and returns clones to a static pool of at most five materials.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine.Unity.Examples;

namespace UIAnimation
{
	/// <summary>
	/// 控制 Spine.Unity.SkeletonGraphic 上的自定义材质效果，包括：
	/// - 整体 Tint（乘法染色）
	/// - Outline 外描边
	/// 
	/// 支持两种模式：
	/// - Material 模式：SkeletonGraphic 直接使用材质（无 SkeletonGraphicRenderTexture）
	/// - RenderTexture 模式：SkeletonGraphic + SkeletonGraphicRenderTexture 组件
	/// </summary>
	[ExecuteAlways]
	[RequireComponent(typeof(SkeletonGraphic))]
	[System.Obsolete("请使用 UIAnimationSpineTint + UIAnimationSpineOutline 替代")]
	public class UIAnimationSpineMaterial : UIAnimator
	{
		#region ===== Properties

		/// <summary>
		/// Pool shared by all instances of this class and separate from the one in
		/// UIAnimationSpineTintCommon; materials returned beyond k_iMaterialPoolMaxCount are
		/// destroyed.
		/// </summary>
		private static readonly Queue<Material> k_tMaterialPool = new Queue<Material>();
		private static readonly int k_iMaterialPoolMaxCount = 5;

		/// <summary>
		/// RenderTexture 模式下开启/关闭描边时使用的 ShaderPass
		/// </summary>
		private static readonly int[] k_iOutlineShaderPasses = new int[] { 0, 1 };
		/// <summary>
		/// Passes are chosen once in SetupRenderTextureMode from m_bOutlineEnabled: {0, 1} with
		/// outline, only {1} without. Flipping the flag mid-play changes the written outline width
		/// but not the passes.
		/// </summary>
		private static readonly int[] k_iDefaultShaderPasses = new int[] { 1 };

		/// <summary>
		/// Shader 属性 ID
		/// </summary>
		private static readonly int _Color = Shader.PropertyToID("_Color");
		private static readonly int _OutlineColor = Shader.PropertyToID("_OutlineColor");
		private static readonly int _OutlineWidth = Shader.PropertyToID("_OutlineWidth");

		/// <summary>
		/// Recycles a pooled material by copying the source's shader and properties onto it, or
		/// copies the source when the pool is empty; the caller owns the result until
		/// ReturnMaterialToPool.
		/// </summary>
		private static Material GetMateiralFromPool(Material kSource)
		{
			if (k_tMaterialPool.Count > 0)
			{
				Material pkMaterial = k_tMaterialPool.Dequeue();
				pkMaterial.shader = kSource.shader;
				pkMaterial.CopyPropertiesFromMaterial(kSource);
				return pkMaterial;
			}
			return new Material(kSource);
		}

		private static void ReturnMaterialToPool(Material pkMaterial)
		{
			if (pkMaterial == null)
			{
				return;
			}
			if (k_tMaterialPool.Count < k_iMaterialPoolMaxCount)
			{
				k_tMaterialPool.Enqueue(pkMaterial);
			}
			else
			{
				DestroyImmediate(pkMaterial);
			}
		}
		
		#endregion

		#region ===== 公共参数

		/// <summary>
		/// 目标 SkeletonGraphic
		/// </summary>
		public SkeletonGraphic m_pkSkeletonGraphic;

		/// <summary>
		/// Tint 目标颜色
		/// </summary>
		public Color m_kTintColorFrom = Color.white;
		public Color m_kTintColorTo = Color.white;

		/// <summary>
		/// Outline 颜色
		/// </summary>
		public Color m_kOutlineColor = Color.black;

		/// <summary>
		/// Outline 覆盖宽度目标值（像素）
		/// </summary>
		public float m_fOutlineWidthFrom;
		/// <summary>
		/// Width moves from m_fOutlineWidthFrom to this value as progress goes from 0 to 1; with
		/// the outline disabled, 0 is written instead.
		/// </summary>
		public float m_fOutlineWidthTo = 2f;
		public bool m_bOutlineEnabled;

		#endregion

		#region ===== 内部状态

		/// <summary>
		/// 配置为SpineRenderTexture模式，渲染到 RenderTexture 再通过 SkeletonGraphicRenderTexture 显示
		/// </summary>
		private SkeletonGraphicRenderTexture m_pkSpineGraphicRT;
		private Color m_kSpineGraphicRTOriginalColor;
		private int[] m_iSpineGraphicRTOriginalShaderPasses;
		private List<SkeletonGraphicRenderTexture.TextureMaterialPair> m_tSpineGraphicRTOriginalList;
		private List<Material> m_kSpineGraphicRTSharedMaterials;	// 多页时的共享材质列表
		
		/// <summary>
		/// 基于材质参数更新
		/// </summary>
		private Material m_pkSharedMaterial;
		private Material m_pkOriginalMaterial;
		/// <summary>
		/// Set by every OnStartPlay and read by RestoreState to pick its restore path, so a restore
		/// follows the mode of the last start.
		/// </summary>
		private bool m_bRenderTextureMode;

		#endregion

		public UIAnimationSpineMaterial() : base(1) { }

		#region ===== 生命周期方法

		protected override void OnStartPlay()
		{
			if (m_pkSkeletonGraphic == null)
			{
				return;
			}
			
			// 优先检测是否有 SkeletonGraphicRenderTexture 组件
			m_pkSpineGraphicRT = m_pkSkeletonGraphic.GetComponent<SkeletonGraphicRenderTexture>();
			// The component's presence alone decides the mode for the whole play; the setup and
			// update of the other mode never run.
			m_bRenderTextureMode = m_pkSpineGraphicRT != null;
			
			if (m_bRenderTextureMode) {
				// RenderTexture 模式
				SetupRenderTextureMode();
				return;
			}
			
			// Material 模式
			SetupMaterialMode();
		}

		/// <summary>
		/// Optional: Use animation.
		/// </summary>
		protected override void InternalInterpolate(float timeArg)
		{
			// Progress is written into slot 0 of the inherited args array, so this path reaches
			// Interpolate with the same layout as a direct call.
			args[0] = timeArg;
			Interpolate(args);
		}

		protected override void Interpolate(params float[] args)
		{
			float timeArg = args[0];
			if (m_bRenderTextureMode) {
				// RenderTexture 模式
				UpdateRenderTextureMode(timeArg);
				return;
			}
			
			// Material 模式
			UpdateMaterialMode(timeArg);
		}

		protected override void OnTargetChanged()
		{
		}
		
		public override void OnRemove()
		{
			RestoreState();
		}

		protected override void OnStop()
		{
			RestoreState();
		}

		protected override void OnReset()
		{
			RestoreState();
		}
		
		/// <summary>
		/// A second restore does not return materials twice, because each path clears its saved
		/// fields after use and pooling ignores null. The render-texture color, though, is written
		/// back every time.
		/// </summary>
		void RestoreState() {
			if (m_bRenderTextureMode)
			{
				RestoreRenderTextureModeState();
				return;
			}
			RestoreMaterialModeState();
			return;
		}
		
		/// <summary>
		/// 类型后缀名称
		/// </summary>
		/// <returns></returns>
		protected override string GetTypeSuffix()
		{
			return "SpineMaterial";
		}

		#endregion

		#region ===== RenderTexture 模式实现

		/// <summary>
		/// 设置 RenderTexture 模式
		/// </summary>
		private void SetupRenderTextureMode()
		{
			// Color and passes are saved before the passes are overwritten below, so
			// RestoreRenderTextureModeState can put both back.
			m_kSpineGraphicRTOriginalColor = m_pkSpineGraphicRT.color;
			m_iSpineGraphicRTOriginalShaderPasses = m_pkSpineGraphicRT.shaderPasses;
			m_pkSpineGraphicRT.shaderPasses = m_bOutlineEnabled ? k_iOutlineShaderPasses : k_iDefaultShaderPasses;

			// 替换材质：克隆 meshRendererMaterialForTexture 中每个页面绑定的材质，避免修改共享实例
			List<SkeletonGraphicRenderTexture.TextureMaterialPair> list = m_pkSpineGraphicRT.meshRendererMaterialForTexture;
			// A copy of the pair list taken before the live list is edited in place, so it keeps
			// the original page materials.
			m_tSpineGraphicRTOriginalList = new List<SkeletonGraphicRenderTexture.TextureMaterialPair>(list);
			m_kSpineGraphicRTSharedMaterials = new List<Material>();

			for (int i = 0; i < list.Count; i++)
			{
				var pair = list[i];
				Material shared = GetMateiralFromPool(pair.material);
				m_kSpineGraphicRTSharedMaterials.Add(shared);
				// Each page keeps its texture but now renders with its own clone, and the clone
				// list keeps page order for UpdateRenderTextureMode.
				list[i] = new SkeletonGraphicRenderTexture.TextureMaterialPair(pair.texture, shared);
			}
		}

		/// <summary>
		/// 更新 RenderTexture 模式
		/// </summary>
		private void UpdateRenderTextureMode(float fProgress)
		{
			if (m_pkSpineGraphicRT == null)
			{
				return;
			}

			// 整体 Tint 颜色
			m_pkSpineGraphicRT.color = Color.Lerp(m_kTintColorFrom, m_kTintColorTo, fProgress);

			// 更新所有页面共享材质的 Outline 参数
			if (m_kSpineGraphicRTSharedMaterials == null)
			{
				return;
			}

			// Outline 参数：线性插值宽度
			float fOutlineWidth = m_bOutlineEnabled ? Mathf.Lerp(m_fOutlineWidthFrom, m_fOutlineWidthTo, fProgress) : 0f;

			// Every page's clone gets the same width and outline color; e.g. From 0 and To 2 at
			// progress 0.25 give width 0.5.
			for (int i = 0; i < m_kSpineGraphicRTSharedMaterials.Count; i++)
			{
				Material mat = m_kSpineGraphicRTSharedMaterials[i];
				mat.SetFloat(_OutlineWidth, fOutlineWidth);
				mat.SetColor(_OutlineColor, m_kOutlineColor);
			}
		}

		/// <summary>
		/// 恢复 RenderTexture 模式状态
		/// </summary>
		private void RestoreRenderTextureModeState()
		{
			if (m_pkSpineGraphicRT == null)
			{
				return;
			}

			// 恢复颜色和 ShaderPass
			m_pkSpineGraphicRT.color = m_kSpineGraphicRTOriginalColor;
			// Saved fields are cleared after use, so a later restore without a new start leaves
			// passes, pairs and pool untouched.
			if (m_iSpineGraphicRTOriginalShaderPasses != null)
			{
				m_pkSpineGraphicRT.shaderPasses = m_iSpineGraphicRTOriginalShaderPasses;
				m_iSpineGraphicRTOriginalShaderPasses = null;
			}

			// 恢复原始材质
			if (m_tSpineGraphicRTOriginalList != null)
			{
				var dstList = m_pkSpineGraphicRT.meshRendererMaterialForTexture;
				// Cleared and refilled rather than replaced, so the component keeps the same list
				// object.
				dstList.Clear();
				dstList.AddRange(m_tSpineGraphicRTOriginalList);
				m_tSpineGraphicRTOriginalList = null;
			}

			// 释放克隆的共享材质
			if (m_kSpineGraphicRTSharedMaterials != null)
			{
				for (int i = 0; i < m_kSpineGraphicRTSharedMaterials.Count; i++)
				{
					ReturnMaterialToPool(m_kSpineGraphicRTSharedMaterials[i]);
				}
				m_kSpineGraphicRTSharedMaterials = null;
			}
		}

		#endregion

		#region ===== Material 模式实现

		/// <summary>
		/// 设置 Material 模式
		/// </summary>
		private void SetupMaterialMode()
		{
			// 克隆原始材质
			m_pkOriginalMaterial = m_pkSkeletonGraphic.material;
			// The graphic now renders with the clone, so update writes never reach the original
			// material.
			m_pkSharedMaterial = GetMateiralFromPool(m_pkOriginalMaterial);
			m_pkSkeletonGraphic.material = m_pkSharedMaterial;
		}

		/// <summary>
		/// 更新 Material 模式
		/// </summary>
		private void UpdateMaterialMode(float fProgress)
		{
			if (m_pkSharedMaterial == null)
			{
				return;
			}

			// 整体 Tint 颜色
			Color kTintColor = Color.Lerp(m_kTintColorFrom, m_kTintColorTo, fProgress);
			// Color.Lerp clamps progress to 0..1; e.g. white to red at 0.5 gives (1, 0.5, 0.5, 1).
			// Material mode writes the tint to the clone's _Color, while render-texture mode sets
			// the component color instead.
			m_pkSharedMaterial.SetColor(_Color, kTintColor);

			// Outline 参数：线性插值宽度
			float fOutlineWidth = m_bOutlineEnabled ? Mathf.Lerp(m_fOutlineWidthFrom, m_fOutlineWidthTo, fProgress) : 0f;
			m_pkSharedMaterial.SetFloat(_OutlineWidth, fOutlineWidth);
			m_pkSharedMaterial.SetColor(_OutlineColor, m_kOutlineColor);
		}

		/// <summary>
		/// 恢复 Material 模式状态
		/// </summary>
		private void RestoreMaterialModeState()
		{
			if (m_pkSkeletonGraphic == null)
			{
				return;
			}

			// 恢复原始材质
			if (m_pkOriginalMaterial != null)
			{
				// A null saved material, as in a restore before any start, leaves the graphic's
				// material as it is, and ReturnMaterialToPool then ignores the null clone.
				m_pkSkeletonGraphic.material = m_pkOriginalMaterial;
			}

			// 释放克隆的共享材质
			ReturnMaterialToPool(m_pkSharedMaterial);

			m_pkSharedMaterial = null;
			m_pkOriginalMaterial = null;
		}

		#endregion
	}
}
