using HUD.Font;

/// <summary>
/// The HUD manager as the map meshes use it: the resource loader it was given and the event raised
/// when a font's atlas is rebuilt.
/// </summary>
public class HUD_DisplayMgr
{
    public static System.Action<BaseFont> FontRebuiltEvent;

    private HUD_IResLoader m_kResLoader;

    public void SetResLoader(HUD_IResLoader kLoader)
    {
        m_kResLoader = kLoader;
    }

    public HUD_IResLoader GetResLoader()
    {
        return m_kResLoader;
    }
}
