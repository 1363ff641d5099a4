/// <summary>
/// Whether the world is in a war, which Lua sets; map zoom is off during a war.
/// </summary>
public partial class LC_WorldManager
{
    [LuaExportWhiteList]
    public bool m_bInWar = false;

    public bool IsInWar()
    {
        return m_bInWar;
    }
}
