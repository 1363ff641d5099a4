/// <summary>
/// The Lua manager's behaviour: LA_LuaManager.Init starts it (Obf_OZ with 1 and false) before the
/// environment exists, and UnInit stops it (Obf_pZ) before anything else is torn down. Nothing else
/// in these scripts reads it, so it only keeps what it was started with.
/// </summary>
public class Obf_YB
{
    private float m_fValue;
    private bool m_bFlag;
    private bool m_bRunning;

    public void Obf_OZ(float fValue, bool bFlag)
    {
        m_fValue = fValue;
        m_bFlag = bFlag;
        m_bRunning = true;
    }

    public void Obf_pZ()
    {
        m_bRunning = false;
    }
}
