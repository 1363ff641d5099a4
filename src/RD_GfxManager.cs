using System.Collections.Generic;
using HappyEngine.Base;
using UnityEngine;

/// <summary>
/// The effects (RD_Gfx) of the scene, kept by handle id; unregistering one destroys it. Init is
/// called once the resource loader and the pool root are set.
/// </summary>
public class RD_GfxManager : Singleton<RD_GfxManager>
{
    /// <summary>
    /// Effect quality level handed to the loads (0 = the default level).
    /// </summary>
    public int m_eGfxLevel;

    private readonly Dictionary<long, RD_Gfx> m_kGfxs = new Dictionary<long, RD_Gfx>();
    private long m_lNextHandleId;

    public long RegisterGfx(RD_Gfx gfx)
    {
        gfx.gfxHandleId = ++m_lNextHandleId;
        m_kGfxs[gfx.gfxHandleId] = gfx;
        return gfx.gfxHandleId;
    }

    public RD_GFXRegisterData FindGfxRegisterData(long handleId)
    {
        if (!m_kGfxs.TryGetValue(handleId, out RD_Gfx gfx))
            return null;
        return new RD_GFXRegisterData { m_lHandleId = handleId, m_kGfx = gfx };
    }

    public void UnRegisterGfx(long handleId)
    {
        if (!m_kGfxs.TryGetValue(handleId, out RD_Gfx gfx))
            return;
        m_kGfxs.Remove(handleId);
        if (gfx != null)
            Object.Destroy(gfx.gameObject);
    }

    // Per frame: effects whose object was destroyed elsewhere leave the registry.
    public void Update()
    {
        m_lDeadIds.Clear();
        foreach (var pair in m_kGfxs)
            if (pair.Value == null)
                m_lDeadIds.Add(pair.Key);
        foreach (long id in m_lDeadIds)
            m_kGfxs.Remove(id);
    }

    private readonly List<long> m_lDeadIds = new List<long>();

    // Nothing is drawn, so effects have no late work.
    public void LateUpdate() { }
}

/// <summary>
/// A registered effect and its handle id.
/// </summary>
public class RD_GFXRegisterData
{
    public long m_lHandleId;
    public RD_Gfx m_kGfx;
}
