using UnityEngine;

/// <summary>
/// Error log of the HUD and map code; messages go to the engine log.
/// </summary>
public class MDebug
{
    public void AddErrorLog(string sMsg)
    {
        Debug.LogError(sMsg);
    }

    public void AddErrorLogF(string sFormat, params object[] kArgs)
    {
        Debug.LogErrorFormat(sFormat, kArgs);
    }
}
