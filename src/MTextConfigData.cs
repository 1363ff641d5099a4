using UnityEngine;
using FontStyle = HUD.Font.FontStyle;

/// <summary>
/// Text style of the map labels: size, colours, outline and the SDF material settings.
/// OnSDFConfigChanged tells the font caches that the SDF settings of a config changed.
/// </summary>
public class MTextConfigData : ScriptableObject
{
    public static System.Action<MTextConfigData> OnSDFConfigChanged;

    public Vector2 TextUIOffset;
    public int Size = 20;
    public FontStyle Style = FontStyle.Normal;
    public Color TextColor = Color.white;
    public float Alpha = 1f;
    public int CharDistance;
    public ETextOutlineLevel OutlineLevel;
    public Color OutlineColor = Color.black;
    public Vector4 OutlineOffset;
    public int SDFCfgId;

    public Color SdfOutlineColor = Color.black;
    public float SdfOutlineThickness;
    public float SdfOutlineDilate;
    public Color SdfUnderlayColor = Color.black;
    public float SdfUnderlayOffsetX;
    public float SdfUnderlayOffsetY;
    public float SdfUnderlayDilate;
    public float SdfUnderlaySoftness;
}
