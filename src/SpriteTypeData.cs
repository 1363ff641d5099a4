using System;
using UnityEngine;

/// <summary>
/// One picture of a map layer: how it is drawn, its size, padding and 9-slice border in pixels,
/// and the UVs of its grid lines (m_UVScratch: low edge, low border, high border, high edge).
/// IsLoading stays set until the load has answered.
/// </summary>
public class SpriteTypeData
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        NineSliced,
        Text,
    }

    public Type type = Type.Simple;
    public Vector2 size;
    public Vector4 padding;
    public Vector4 border;
    public readonly Vector2[] m_UVScratch = new Vector2[4];
    public Texture spriteTexture;
    public bool IsLoading;
    private long m_lResId = -1;

    /// <summary>
    /// Loads the picture by name; its texture sets the size and UVs, and kOnLoaded gets the texture
    /// (null when nothing by that name exists, which leaves the size at zero).
    /// </summary>
    public void Load(string sName, Action<Texture> kOnLoaded)
    {
        IsLoading = true;
        m_lResId = UT_ResourceLoadManager.Instance.LoadUObjectAsync(sName, kObj =>
        {
            Texture kTex = kObj as Texture;
            spriteTexture = kTex;
            if (kTex != null)
            {
                size = new Vector2(kTex.width, kTex.height);
                m_UVScratch[0] = Vector2.zero;
                m_UVScratch[1] = new Vector2(border.x / size.x, border.y / size.y);
                m_UVScratch[2] = new Vector2(1f - border.z / size.x, 1f - border.w / size.y);
                m_UVScratch[3] = Vector2.one;
            }

            IsLoading = false;
            kOnLoaded?.Invoke(kTex);
        });
    }

    public void Uninit()
    {
        if (m_lResId >= 0)
        {
            UT_ResourceLoadManager.Instance.UnLoadUObjectByID(m_lResId);
            m_lResId = -1;
        }

        spriteTexture = null;
    }
}
