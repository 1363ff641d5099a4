using UnityEngine;

/// <summary>
/// The scene's snow: whether it is snowing.
/// </summary>
public class RD_SnowController : MonoBehaviour
{
    public bool isSnow;
}
