/*
 * Exposes a root Transform with settable visible and locked flags.
 */
using System;
using UnityEngine;
using XLua;

namespace SceneControl
{
   public interface ITransformToggle
   {
      Boolean IsVisible { get; set; }

      Boolean IsLocked { get; set; }

      Transform Root { get; }
   }
}
