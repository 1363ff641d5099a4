using UnityEngine;

/// <summary>
/// A texture kept as an asset; TestUpdateAnchorPos holds the one LA_LuaManager caches.
/// </summary>
public class RD_Texture2DAsset : ScriptableObject
{
}
