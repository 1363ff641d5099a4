using UnityEngine;

/// <summary>
/// A visible entity's render data; its own colour is the tint it is drawn with, white until one is
/// set.
/// </summary>
public class RD_VisibleBase
{
    protected Color m_kSelfColor = Color.white;

    public Color GetSelfColor()
    {
        return m_kSelfColor;
    }
}
