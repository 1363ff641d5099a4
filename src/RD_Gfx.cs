using UnityEngine;

/// <summary>
/// An effect instance in the scene. Its transform is looked up once and kept, so per-frame reads
/// from Lua do not ask the engine again.
/// </summary>
public class RD_Gfx : MonoBehaviour
{
    public enum GfxState { }

    private Transform m_kCachedTransform;

    /// <summary>
    /// Handle given by RD_GfxManager.RegisterGfx; 0 while unregistered.
    /// </summary>
    public long gfxHandleId;

    public void Active(bool active)
    {
        gameObject.SetActive(active);
    }

    public void Deactive()
    {
        Active(false);
    }

    public Transform GetCachedTransform()
    {
        if (m_kCachedTransform == null)
            m_kCachedTransform = transform;
        return m_kCachedTransform;
    }
}
