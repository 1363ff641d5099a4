using UnityEngine;

/// <summary>
/// The camera the render layer draws the world with (the world manager's main camera).
/// </summary>
public static class Obf_TB
{
    public static Camera Obf_gU;
}
