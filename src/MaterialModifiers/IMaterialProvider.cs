/*
 * Returns a material made from a source material, and exposes an integer Priority.
 */
using UnityEngine;

namespace MaterialModifiers
{
    public interface IMaterialProvider
    {
        int Priority { get; }

        Material GetMaterial(Material sourceMaterial);
    }
}
