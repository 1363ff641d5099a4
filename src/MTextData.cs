using System.Collections.Generic;
using HUD.Font;
using UnityEngine;
using FontStyle = HUD.Font.FontStyle;

/// <summary>
/// Which outline quads a label draws around each glyph.
/// </summary>
[System.Flags]
public enum ETextOutlineLevel
{
    None = 0,
    Bottom = 1,
    Bottom_Right = 2,
    Top_left = 4,
    Top = 8,
}

/// <summary>
/// One glyph of a laid-out label: its box (minX, minY, maxX, maxY) from the label's position, atlas
/// UVs, colour and the index of the font that holds it.
/// </summary>
public class MCharData
{
    public Vector4 vertex;
    public Vector2 uvBottomLeft;
    public Vector2 uvTopLeft;
    public Vector2 uvTopRight;
    public Vector2 uvBottomRight;
    public Color color;
    public byte fontIdx;
}

/// <summary>
/// One label: its text and style, where it is drawn, and the glyphs laid out for the text.
/// ContextIsChange stays set from a change of the text until the glyphs are laid out again.
/// </summary>
public class MTextData
{
    private string m_sContext = "";
    private bool m_bContextChanged;

    public bool Visible;
    public float Scale = 1f;
    public Vector3 Position;
    public Color TextColor = Color.white;
    public float Alpha = 1f;
    public int Size;
    public FontStyle Style;
    public int CharDistance;
    public ETextOutlineLevel OutlineLevel;
    public Color OutlineColor;
    public Vector4 OutlineOffset;
    public int SDFCfgId;
    public int ContextLen;
    public readonly List<MCharData> CharDatas = new List<MCharData>();

    public string Context
    {
        get { return m_sContext; }
        set
        {
            if (m_sContext == value)
                return;
            m_sContext = value;
            m_bContextChanged = true;
        }
    }

    public bool ContextIsChange
    {
        get { return m_bContextChanged; }
    }

    public int ContextLength
    {
        get { return ContextLen; }
    }

    public void SetContextChangeFalse()
    {
        m_bContextChanged = false;
    }

    public void SetDataByConfig(MTextConfigData kConfig)
    {
        if (kConfig == null)
            return;
        Size = kConfig.Size;
        Style = kConfig.Style;
        TextColor = kConfig.TextColor;
        Alpha = kConfig.Alpha;
        CharDistance = kConfig.CharDistance;
        OutlineLevel = kConfig.OutlineLevel;
        OutlineColor = kConfig.OutlineColor;
        OutlineOffset = kConfig.OutlineOffset;
        SDFCfgId = kConfig.SDFCfgId;
        // Styles change the glyphs, so the text is laid out again.
        m_bContextChanged = true;
    }

    /// <summary>
    /// Glyph data from a font without an SDF glyph table: such a font gives no glyph boxes here, so
    /// the label has no glyphs.
    /// </summary>
    public void RequestCharData(BaseFont kFont)
    {
        m_bContextChanged = false;
        ContextLen = 0;
    }
}
