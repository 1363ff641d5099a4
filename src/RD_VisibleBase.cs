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

    /// <summary>
    /// Name of a model's body object, the point that is aimed at on it.
    /// </summary>
    public const string DBody = "Body";

    protected Color m_kSelfColor = Color.white;

    /// <summary>
    /// The model's bones by bone index, and its part models (weapon, …) by part type; both are
    /// filled when the model is built.
    /// </summary>
    public Transform[] m_kBoneTrans = new Transform[0];
    public RD_VisibleBase[] m_kPartModels = new RD_VisibleBase[0];

    /// <summary>
    /// False once the model is destroyed.
    /// </summary>
    public bool IsValid => this != null;

    /// <summary>
    /// The bone at index, null when the model has no such bone.
    /// </summary>
    public Transform GetRealBoneTrans(int index)
    {
        return index >= 0 && index < m_kBoneTrans.Length ? m_kBoneTrans[index] : null;
    }

    /// <summary>
    /// The bone at index on the given part model, null when the part or the bone is missing.
    /// </summary>
    public Transform GetRealPartBoneTrans(int index, RoleModelPartType part)
    {
        int p = (int)part;
        RD_VisibleBase model = p < m_kPartModels.Length ? m_kPartModels[p] : null;
        return model != null ? model.GetRealBoneTrans(index) : null;
    }

    public Color GetSelfColor()
    {
        return m_kSelfColor;
    }
}

/// <summary>
/// The part models a role carries besides its body.
/// </summary>
public enum RoleModelPartType
{
    Weapon,
}
