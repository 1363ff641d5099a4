/*
 * Sets, reads and resets an integer value, and switches it on or off.
 */
using System;
using UnityEngine;
using XLua;

namespace SceneControl
{
   internal interface ICounterBridge
   {
      void SetValue(Int32 paramInt);

      void SetEnabled(Boolean paramBoolean);

      Int32 GetValue();

      void Reset();
   }
}
