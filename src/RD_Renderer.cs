using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's renderer component beside an engine Renderer.
/// </summary>
public class RD_Renderer : MonoBehaviour
{
    /// <summary>
    /// The materials of the Renderer on this object; null when the object has none.
    /// </summary>
    public List<Material> GetMaterials()
    {
        Renderer renderer = GetComponent<Renderer>();
        return renderer != null ? new List<Material>(renderer.sharedMaterials) : null;
    }

    /// <summary>
    /// The materials the DOTS animator draws this renderer's mesh with; null until set.
    /// </summary>
    public List<Material> DOTSAnimatorMaterials { get; private set; }

    public void SetMaterialsToDOTSAnimator(List<Material> materials)
    {
        DOTSAnimatorMaterials = materials;
    }
}
