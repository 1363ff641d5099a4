using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene holder of the mesh renderers that MUIBlockBuffer tests against UI occluders.
/// </summary>
public class AllMRsTest : MonoBehaviour
{
    public List<MeshRenderer> allMRs = new List<MeshRenderer>();
}
