using UnityEngine;

/// <summary>
/// The HUD's scene data, set in the inspector on the UI HUD node: the map configuration and the
/// materials of the map's sprite and background meshes.
/// </summary>
public class DataAssembly : MonoBehaviour
{
    public ScriptableObject m_kMapConfigData;
    public Material m_kMapSpriteMeshMaterial;
    public Material m_kMapBgMeshMaterial;
}
