using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Blurs a texture in place with the dual Kawase method: the picture is drawn down into ever
/// smaller textures with the material's first pass, then back up with its second.
/// </summary>
public class DualKawaseBlurUtil
{
    private static readonly int s_OffsetId = Shader.PropertyToID("_Offset");

    private Material m_kMaterial;

    public DualKawaseBlurSettings Settings { get; private set; } = new DualKawaseBlurSettings();

    public DualKawaseBlurUtil(Material kMaterial)
    {
        m_kMaterial = kMaterial;
    }

    /// <summary>
    /// captureSize scales the first level against the source; a capture with the UI is blurred
    /// the same way.
    /// </summary>
    public void Blur(RenderTexture kSource, bool captureWithUI, float captureSize)
    {
        if (kSource == null || m_kMaterial == null)
            return;

        m_kMaterial.SetFloat(s_OffsetId, Settings.offset);
        var kLevels = new List<RenderTexture>();
        Texture kCurrent = kSource;
        float fScale = Mathf.Clamp(captureSize, 0.01f, 1f);
        for (int i = 0; i < Settings.iterations; i++)
        {
            fScale *= 0.5f;
            var kLevel = RenderTexture.GetTemporary(Mathf.Max(1, (int)(kSource.width * fScale)), Mathf.Max(1, (int)(kSource.height * fScale)));
            Graphics.Blit(kCurrent, kLevel, m_kMaterial, 0);
            kLevels.Add(kLevel);
            kCurrent = kLevel;
        }
        for (int i = kLevels.Count - 2; i >= 0; i--)
        {
            Graphics.Blit(kCurrent, kLevels[i], m_kMaterial, 1);
            kCurrent = kLevels[i];
        }
        Graphics.Blit(kCurrent, kSource, m_kMaterial, 1);
        foreach (var kLevel in kLevels)
            RenderTexture.ReleaseTemporary(kLevel);
    }

    public void Release()
    {
        m_kMaterial = null;
        Settings = null;
    }
}
