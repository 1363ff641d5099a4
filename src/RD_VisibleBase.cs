using UnityEngine;

/// <summary>
/// A visible entity's render data, a component of its model; its own colour is the tint it is
/// drawn with, white until one is set.
/// </summary>
public class RD_VisibleBase : MonoBehaviour
{
    /// <summary>
    /// Part of the name of a model's seat object; a collider under a seat belongs to the unit two
    /// levels above the seat.
    /// </summary>
    public const string DSeat = "Seat";

    protected Color m_kSelfColor = Color.white;

    public Color GetSelfColor()
    {
        return m_kSelfColor;
    }
}
