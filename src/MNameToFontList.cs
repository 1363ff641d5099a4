/*
 * Holds a serialized list pairing each EFontName with the BaseFont its text draws with; GetData
 * scans the list in order, and the first matching entry wins.
 */
using System.Collections.Generic;
using HUD.Font;
using UnityEngine;

public enum EFontName
{
    MapName = 0,
}

/// <summary>
/// Which font each use of text draws with.
/// </summary>
public class MNameToFontList : ScriptableObject
{
    [System.Serializable]
    public class NameToFont
    {
        public EFontName name;
        public BaseFont font;
    }

    public List<NameToFont> m_kFonts = new List<NameToFont>();

    public NameToFont GetData(EFontName eName)
    {
        foreach (NameToFont kItem in m_kFonts)
        {
            if (kItem.name == eName)
                return kItem;
        }

        // Null when the name has no entry, so callers check before reading font.
        return null;
    }
}
