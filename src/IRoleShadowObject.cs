using UnityEngine;

/// <summary>
/// An object drawn with a simple role shadow: where the shadow sits, its size and turn, how dark it
/// is, and the slot the shadow manager gives it.
/// </summary>
public interface IRoleShadowObject
{
    Vector3 Position { get; }
    Vector3 Scale { get; }
    Quaternion Quaternion { get; }
    float Alpha { get; }
    void SetShadowIndex(int index);
}
