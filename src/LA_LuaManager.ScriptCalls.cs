public partial class LA_LuaManager
{
    // The text that Lua's Language.CSharpTrans left for the key C# asked it about last.
    private string m_languageFunctionRes;

    /// <summary>
    /// Called by Language.CSharpTrans with the text of the asked key (nil when it has none).
    /// </summary>
    public void SetLanguageFunctionRes(string text)
    {
        m_languageFunctionRes = text;
    }

    /// <summary>
    /// The text left by the last Language.CSharpTrans call, taken once: a call that leaves nothing
    /// reads null, not the text of an earlier key.
    /// </summary>
    public string LanguageFunctionRes()
    {
        string text = m_languageFunctionRes;
        m_languageFunctionRes = null;
        return text;
    }

    /// <summary>
    /// Handed to Language.CSharpTrans; Lua calls it when its texts change, and the texts that
    /// LanguageMain cached are dropped.
    /// </summary>
    public void LanguageFunCacheClear()
    {
        LanguageMain.CleraLanguagrSidCache();
    }

    /// <summary>
    /// Runs Lua's global Update now rather than waiting for the next frame (a word-show cue wants
    /// Lua to act at once); nothing happens before the Lua environment exists.
    /// </summary>
    public void UpdateForce()
    {
        GetXLuaUpdate()?.Update();
    }

    // The texture asset the Lua manager keeps; nothing is cached until one is set.
    private RD_Texture2DAsset m_cachedResource;

    public RD_Texture2DAsset GetCachedResource()
    {
        return m_cachedResource;
    }

    /// <summary>
    /// The class table that the script at the path returns; null, with a log line, when the script
    /// cannot be required or returns no table.
    /// </summary>
    public XLua.LuaTable GetLuaClass(string path)
    {
        try
        {
            object[] ret = DoRequire(path);
            return ret != null && ret.Length > 0 ? ret[0] as XLua.LuaTable : null;
        }
        catch (XLua.LuaException e)
        {
            HappyEngine.GS_Debug.LogError("GetLuaClass " + path + ": " + e.Message);
            return null;
        }
    }
}
