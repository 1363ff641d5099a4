/*
 * Small extension helpers: cast a component's transform to RectTransform, map a float linearly
 * between ranges, and set the same scale on all axes.
 */
using UnityEngine;

public static class ComponentTransformExtensions
{
    public static RectTransform GetRectTransform(this Component component)
    {
        // The as-cast returns null when the transform is not a RectTransform.
        return component.transform as RectTransform;
    }

    public static float Remap(this float value, float sourceStart, float sourceEnd, float targetStart, float targetEnd)
    {
        // Example: 5 in 0..10 mapped to 100..200 gives t = 0.5 and the result 150.
        float t = (value - sourceStart) / (sourceEnd - sourceStart);
        return t * (targetEnd - targetStart) + targetStart;
    }

    public static void SetUniformScale(this Transform transform, float scale)
    {
        transform.localScale = new Vector3(scale, scale, scale);
    }
}
