using XLua;

public partial class LA_LuaComponent
{
    // Whether this object's Lua instance is its own; a cell cloned from a template starts without
    // one, even when the clone copied the template's reference.
    private bool m_bExistsItem;

    public void SetExistsItem(bool bExists)
    {
        m_bExistsItem = bExists;
    }

    /// <summary>
    /// The value Lua knows this object by: its instance table, made (with OnLoad) the first time
    /// it is asked for; null when the Lua class cannot be made.
    /// </summary>
    public object GetCustomValue()
    {
        if (!m_bExistsItem || m_kSelfTable == null)
        {
            m_bExistsItem = InitLua(true) != null;
        }
        return m_kSelfTable;
    }
}
