/*
 * Holds an atlas name constant and a list of load IDs, and nothing else.
 */
using UnityEngine;
using HappyEngine.Base;

public class LC_HUDHandle
{
    const string COMMON_TEXTURE_ATLAS = "CommonTextureAtlas";
    private System.Collections.Generic.List<long> m_lLoadIDs = new System.Collections.Generic.List<long>();
}
