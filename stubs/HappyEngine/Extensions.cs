// Stand-in for the in-house engine's collection helpers (HappyEngine).
using System;

namespace HappyEngine
{
    public static class Extensions
    {
        public static bool IsNullOrEmpty<T>(this T[] array) => array == null || array.Length == 0;
    }
}
