using UnityEngine;

/// <summary>
/// The scene's rain: whether it rains and whether wet surfaces show reflections.
/// </summary>
public class RD_RainFlashController : MonoBehaviour
{
    public bool EnableRain;
    public bool enableReflection;
}
