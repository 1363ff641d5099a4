using UnityEngine;

/// <summary>
/// An effect instance in the scene. Its transform is looked up once and kept, so per-frame reads
/// from Lua do not ask the engine again.
/// </summary>
public class RD_Gfx : MonoBehaviour
{
    private Transform m_kCachedTransform;

    public Transform GetCachedTransform()
    {
        if (m_kCachedTransform == null)
            m_kCachedTransform = transform;
        return m_kCachedTransform;
    }
}
