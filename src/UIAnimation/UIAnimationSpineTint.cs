/*
 * Drives a directional tint on a SkeletonGraphic shown through SkeletonGraphicRenderTexture by
 * editing that component's quadMaterial directly rather than a clone. OnStartPlay enables
 * ENABLE_DIRECTIONAL_TINT, sets _TintColor once and zeroes _TintProgress. Interpolate writes
 * progress into _TintProgress. Stop, reset and removal turn the keyword off, zero the progress and
 * drop the reference. Without the component or its quadMaterial, nothing is set up and
 * interpolation does nothing.
 */
using UnityEngine;
using Spine.Unity;

namespace UIAnimation
{
	/// <summary>
	/// 控制 SkeletonGraphic 的整体 Tint（颜色染色）
	/// 支持 RenderTexture 模式：通过 SkeletonGraphicRenderTexture 的共享材质 + 材质关键字控制染色
	/// </summary>
	[RequireComponent(typeof(SkeletonGraphic))]
	[ExecuteAlways]
	public class UIAnimationSpineTint : UIAnimator
	{
		#region ===== 公共参数

		public SkeletonGraphic m_pkSkeletonGraphic;
		
		public Color m_kTintColor = Color.red;

		#endregion
		
		#region ===== 内部状态

		/// <summary>
		/// Shader 属性 ID
		/// </summary>
		private static readonly int TINT_COLOR_ID = Shader.PropertyToID("_TintColor");
		private static readonly int TintProgress_ID = Shader.PropertyToID("_TintProgress");
		private const string sc_strEnableTintKeyword = "ENABLE_DIRECTIONAL_TINT";

		/// <summary>
		/// Holds the component's own quadMaterial, so every change here shows on anything else
		/// rendering with that material until DisableRenderTextureTint runs.
		/// </summary>
		private Material m_pkSharedMaterial;

		#endregion

		public UIAnimationSpineTint() : base(1) { }
		
		protected override void OnStartPlay()
		{
			if (m_pkSkeletonGraphic == null)
			{
				return;
			}

			var renderTexture = m_pkSkeletonGraphic.GetComponent<Spine.Unity.Examples.SkeletonGraphicRenderTexture>();
			if (renderTexture == null || renderTexture.quadMaterial == null)
			{
				return;
			}

			// RenderTexture 模式
			// 共享材质 + 材质关键字（ENABLE_DIRECTIONAL_TINT）+ float 属性 _TintProgress
			m_pkSharedMaterial = renderTexture.quadMaterial;
			m_pkSharedMaterial.EnableKeyword(sc_strEnableTintKeyword);
			// The tint color is read only here, so changing m_kTintColor during play takes effect
			// at the next start.
			m_pkSharedMaterial.SetColor(TINT_COLOR_ID, m_kTintColor);
			m_pkSharedMaterial.SetFloat(TintProgress_ID, 0f);
		}

		/// <summary>
		/// Optional: Use animation.
		/// </summary>
		protected override void InternalInterpolate(float timeArg)
		{
			args[0] = timeArg;
			Interpolate(args);
		}

		// 实际插值
		protected override void Interpolate(params float[] args)
		{
			if (m_pkSharedMaterial == null)
			{
				return;
			}
			float fProgress = args[0];
			m_pkSharedMaterial.SetFloat(TintProgress_ID, fProgress);
		}

		protected override void OnTargetChanged()
		{
		}
		
		public override void OnRemove()
		{
			DisableRenderTextureTint();
		}

		protected override void OnStop()
		{
			DisableRenderTextureTint();
		}

		protected override void OnReset()
		{
			DisableRenderTextureTint();
		}

		/// <summary>
		/// RenderTexture 模式下的禁用逻辑，避免共享材质持续染色
		/// </summary>
		private void DisableRenderTextureTint()
		{
			if (m_pkSharedMaterial != null)
			{
				m_pkSharedMaterial.DisableKeyword(sc_strEnableTintKeyword);
				m_pkSharedMaterial.SetFloat(TintProgress_ID, 0f);
			}
			// The reference is dropped even when it was already null, so later Interpolate calls
			// do nothing until the next start.
			m_pkSharedMaterial = null;
		}
		
		/// <summary>
		/// 类型后缀名称
		/// </summary>
		/// <returns></returns>
		protected override string GetTypeSuffix()
		{
			return "SpineTint";
		}
	}
}
