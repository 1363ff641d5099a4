using UnityEngine;

/// <summary>
/// A visible entity's render data, a component of its model; its own colour is the tint it is
/// drawn with, white until one is set.
/// </summary>
public class RD_VisibleBase : MonoBehaviour
{
    protected Color m_kSelfColor = Color.white;

    public Color GetSelfColor()
    {
        return m_kSelfColor;
    }
}
