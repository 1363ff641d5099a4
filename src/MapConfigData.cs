using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map's configuration asset: named config entries (the text style "MapTxt", the font list
/// "NameToFontList"), looked up by name.
/// </summary>
public class MapConfigData : ScriptableObject
{
    public List<ScriptableObject> m_kConfigDatas = new List<ScriptableObject>();

    public ScriptableObject GetConfigData(string sName)
    {
        foreach (ScriptableObject kData in m_kConfigDatas)
        {
            if (kData != null && kData.name == sName)
                return kData;
        }

        MSingleton<MDebug>.singleton.AddErrorLogF("MapConfigData has no config {0}", sName);
        return null;
    }
}
