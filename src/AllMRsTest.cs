using UnityEngine;

/// <summary>
/// Scene marker that MUIBlockBuffer looks for before it tests mesh renderers against UI occluders.
/// </summary>
public class AllMRsTest : MonoBehaviour
{
}
