using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marks a UI node as an occluder for MUIBlockMgr; the listed images are the areas that hide what
/// lies behind them.
/// </summary>
public class UIBlock : MonoBehaviour
{
    public List<RawImage> OcclusionImages = new List<RawImage>();
}
