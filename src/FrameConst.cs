/*
 * Holds a frame-rate constant of 30, typed float so that dividing by it gives a float result.
 */
using UnityEngine;

public static class FrameConst
{
    public const float TargetFrameRate = 30;
}
