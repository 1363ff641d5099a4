/*
 * Creates a material from a shared one, restores the original, applies a Transform, and reports
 * enabled and active flags.
 */
using System;
namespace MaterialModifiers
{
   public interface IMaterialModifier
   {
      Boolean IsEnabled { get; }
      Boolean IsActive { get; }
      UnityEngine.Material CreateMaterial(UnityEngine.Material sharedMaterial);
      void RestoreMaterial(UnityEngine.Material originalsharedMaterial);
      void ApplyTransform(UnityEngine.Transform transform);
   }
}
