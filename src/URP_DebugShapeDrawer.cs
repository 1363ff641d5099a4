using System;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

/// <summary>
/// The renderer feature that draws the debug shapes: each pass hands its command buffer to the
/// draw action TB_DebugShapeDrawer registers.
/// </summary>
public class URP_DebugShapeDrawer : ScriptableRendererFeature
{
    public static Func<CommandBuffer, bool> m_kDrawAction;
}
