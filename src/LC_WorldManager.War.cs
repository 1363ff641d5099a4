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

    /// <summary>
    /// Keeps the battle UI shown outside a battle, for the GM effect preview.
    /// </summary>
    public bool m_bForceShowBattleUI = false;

    public void ForceShowBattleUI(bool bForce)
    {
        m_bForceShowBattleUI = bForce;
    }
}
