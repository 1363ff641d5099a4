using System;
using UnityEngine;

namespace XLua
{
    /// <summary>
    /// Pushes of value types for the generated bridges: each value goes to Lua through the
    /// translator as the copy it is.
    /// </summary>
    public static class ValuePusher
    {
        public static void PushVector2(ObjectTranslator translator, IntPtr L, Vector2 value)
        {
            translator.PushAny(L, value);
        }

        public static void PushVector3(ObjectTranslator translator, IntPtr L, Vector3 value)
        {
            translator.PushAny(L, value);
        }

        public static void PushColor(ObjectTranslator translator, IntPtr L, Color value)
        {
            translator.PushAny(L, value);
        }
    }
}
